// Stand-in for the EvneTix channel ads (EvneTix.ChannelAds.Common): one ad unit.
using System;
using UnityEngine;

namespace EvneTix.ChannelAds.Common
{
    /// <summary>
    /// Loads at once when created, and fails to load with no internet connection. Showing a loaded
    /// unit raises opening, then rewarded for a reward ad, then closed, all at once; an unloaded
    /// unit shows nothing.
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
        public event EventHandler<AdCallbackEventArgs> OnAdFailedToLoad;
        public event EventHandler<AdCallbackEventArgs> OnAdRewarded;

        public void CreateChannelAds(string nodeIndex)
        {
            node = nodeIndex;
            Debug.Log("Channel ads: create node " + node);
            LoadChannelAds();
        }

        public void LoadChannelAds()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Debug.Log("Channel ads: node " + node + " failed to load, no connection");
                OnAdFailedToLoad?.Invoke(this, new AdCallbackEventArgs { Message = "no connection" });
                return;
            }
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
            if (!loaded)
            {
                Debug.Log("Channel ads: node " + shownNode + " not loaded, nothing shown");
                return;
            }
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
