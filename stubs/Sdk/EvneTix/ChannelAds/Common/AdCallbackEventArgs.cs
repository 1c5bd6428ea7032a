// Stand-in for the EvneTix channel ads (EvneTix.ChannelAds.Common): the arguments of its failure and reward callbacks.
using System;

namespace EvneTix.ChannelAds.Common
{
    public class AdCallbackEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
