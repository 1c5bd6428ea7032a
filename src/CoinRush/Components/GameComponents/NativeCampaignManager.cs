/*
 * Counts finished runs in ShouldShowCount. Initialize loads the count from GamePrefs and
 * subscribes to RunManager's RunFinished, and each finish increments and saves the count.
 * CheckShouldShow returns true without consulting the count.
 */
using System;
using CoinRush.Data;
using UnityEngine;

namespace CoinRush.Components.GameComponents
{
    public class NativeCampaignManager : MonoBehaviour
    { 
        public int ShouldShowCount
        {
            get;
            private set;
        }

        public bool CheckShouldShow()
        {
            return true;
        }

        public void Initialize()
        {
            Debug.Log("NativeCampaignManager::Initializing");
            ShouldShowCount = GamePrefs.GetNativeCampaignShouldShowCount();
            RunManager.Instance.RunFinished += UpdateShouldShowCount;
        }

        private void UpdateShouldShowCount(object sender, EventArgs args)
        {
            ShouldShowCount += 1;
            GamePrefs.SetNativeCampaignShouldShowCount(ShouldShowCount);
        }
    } 
}
