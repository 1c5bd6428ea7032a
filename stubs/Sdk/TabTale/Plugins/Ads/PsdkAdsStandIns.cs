// Stand-in for the PSDK ads (TabTale.Plugins.Ads): banners, interstitial locations, rewarded ads and the
// native campaign; each logs what it is asked and answers through the PsdkEventSystem.
using TabTale.Plugins.PSDK;
using UnityEngine;

namespace TabTale.Plugins.Ads
{
    /// <summary>
    /// No banner is ever shown (nothing asks to show one), so it is never active.
    /// </summary>
    internal class PsdkBannersStandIn : IPsdkBanners
    {
        private bool visible;

        public bool Hide()
        {
            Debug.Log("PSDK banners: hide");
            bool wasVisible = visible;
            visible = false;
            return wasVisible;
        }

        public bool IsActive()
        {
            return visible;
        }
    }

    /// <summary>
    /// Every location is ready; a shown location raises shown on the next frame and closed on the
    /// frame after.
    /// </summary>
    internal class PsdkLocationManagerStandIn : IPsdkLocationManagerService
    {
        private bool viewVisible;

        public long ReportLocation(string location)
        {
            Debug.Log("PSDK location reported: " + location);
            return 0L;
        }

        public bool IsLocationReady(string location)
        {
            return true;
        }

        public bool IsViewVisible()
        {
            return viewVisible;
        }

        public long Show(string location)
        {
            Debug.Log("PSDK location show: " + location);
            viewVisible = true;
            PsdkEventSystem events = PsdkSingleton<PsdkEventSystem>.Instance;
            events.OnFollowingFrames(
                () =>
                {
                    Debug.Log("PSDK location shown: " + location);
                    events.RaiseShown(location, 0L);
                },
                () =>
                {
                    viewVisible = false;
                    Debug.Log("PSDK location closed: " + location);
                    events.RaiseClosed(location, 0L);
                });
            return 1L;
        }
    }

    /// <summary>
    /// A rewarded ad closes on the next frame with the reward earned.
    /// </summary>
    internal class PsdkRewardedAdsStandIn : IPsdkRewardedAds
    {
        public bool ShowAd()
        {
            Debug.Log("PSDK rewarded ad: show");
            PsdkEventSystem events = PsdkSingleton<PsdkEventSystem>.Instance;
            events.OnFollowingFrames(() =>
            {
                Debug.Log("PSDK rewarded ad: closed, rewarded");
                events.RaiseRewardedAdClosed(true);
            });
            return true;
        }
    }

    internal class PsdkNativeCampaignStandIn : IPsdkNativeCampaign
    {
        public bool Show(string location)
        {
            Debug.Log("PSDK native campaign: show " + location);
            return true;
        }

        public bool ShowLocation(string location, RectTransform display, Camera displayCamera)
        {
            Debug.Log("PSDK native campaign: show " + location + " in a display");
            return true;
        }

        public bool HideLocation(string location)
        {
            Debug.Log("PSDK native campaign: hide " + location);
            return true;
        }
    }
}
