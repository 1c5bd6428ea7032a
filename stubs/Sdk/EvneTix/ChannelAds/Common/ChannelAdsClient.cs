// Stand-in for the EvneTix channel ads (EvneTix.ChannelAds.Common): one ad unit.
using System;
using UnityEngine;

namespace EvneTix.ChannelAds.Common
{
    /// <summary>
    /// Loads at once when created and never fails. Showing raises opening, then rewarded for a
    /// reward ad, then closed, all at once.
    /// </summary>
    public class ChannelAdsClient
    {
        private const string RewardVideoNode = "3";
        private static readonly string[] RewardNodes = { "3", "4", "5", "6", "7" };

        private string node;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
#pragma warning disable CS0067 // the stand-in never fails to load
        public event EventHandler<AdCallbackEventArgs> OnAdFailedToLoad;
#pragma warning restore CS0067
        public event EventHandler<AdCallbackEventArgs> OnAdRewarded;

        public void CreateChannelAds(string nodeIndex)
        {
            node = nodeIndex;
            Debug.Log("Channel ads: create node " + node);
            LoadChannelAds();
        }

        public void LoadChannelAds()
        {
            loaded = true;
            Debug.Log("Channel ads: node " + node + " loaded");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// Shows this unit; it is a reward ad when it was created for the reward video node.
        /// </summary>
        public void ShowChannelAds()
        {
            Show(node, node == RewardVideoNode);
        }

        /// <summary>
        /// Shows this unit for a node; nodes "3" to "7" are reward ads.
        /// </summary>
        public void ShowChannelAds(string nodeIndex)
        {
            Show(nodeIndex, Array.IndexOf(RewardNodes, nodeIndex) >= 0);
        }

        private void Show(string shownNode, bool reward)
        {
            Debug.Log("Channel ads: show node " + shownNode + (reward ? " (reward)" : string.Empty));
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            if (reward)
            {
                Debug.Log("Channel ads: node " + shownNode + " rewarded");
                OnAdRewarded?.Invoke(this, new AdCallbackEventArgs { Message = shownNode });
            }
            Debug.Log("Channel ads: node " + shownNode + " closed");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
