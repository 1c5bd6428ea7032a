using System.Collections.Generic;
using UnityEngine;

namespace HyperCasual.PsdkSupport
{
    /// <summary>
    /// Sends DeltaDNA analytics events through the PSDK wrapper.
    /// </summary>
    public static class LogDNA
    {
        public static void Send(string eventName, Dictionary<string, object> data)
        {
            // The wrapper drops events sent before the PSDK is ready; say so rather than lose
            // them silently.
            if (!PSDKWrapper.LogEvent(eventName, data))
                Debug.LogFormat("LogDNA::{0} not sent, PSDK analytics not ready", eventName);
        }
    }
}
