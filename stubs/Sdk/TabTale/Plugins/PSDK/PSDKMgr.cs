// Stand-in for the PSDK (TabTale.Plugins.PSDK): its entry point, which makes the services and says when they are ready.
using TabTale.Plugins.Ads;
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// Every Get...() gives null until Setup has made the services; Setup raises onPsdkReady on the
    /// next frame.
    /// </summary>
    public class PSDKMgr
    {
        private static PSDKMgr instance;

        private IPsdkAnalytics analytics;
        private IPsdkAppLifeCycleManager appLifeCycle;
        private IPsdkAppsFlyer appsFlyer;
        private IPsdkBanners banners;
        private IPsdkBilling billing;
        private IPsdkConsent consent;
        private IPsdkCrashTool crashTool;
        private IPsdkGameLevelData gameLevelData;
        private IPsdkLocationManagerService locations;
        private IPsdkNativeCampaign nativeCampaign;
        private IPsdkRateUs rateUs;
        private IPsdkRewardedAds rewardedAds;
        private IPsdkShare share;
        private IPsdkSocial social;

        public static PSDKMgr Instance
        {
            get
            {
                if (instance == null)
                    instance = new PSDKMgr();
                return instance;
            }
        }

        public bool Setup(string configJson = null, string language = null)
        {
            Debug.Log("PSDK setup");
            if (analytics == null)
            {
                analytics = new PsdkAnalyticsStandIn();
                appLifeCycle = new PsdkAppLifeCycleStandIn();
                appsFlyer = new PsdkAppsFlyerStandIn();
                banners = new PsdkBannersStandIn();
                billing = new PsdkBillingStandIn();
                consent = new PsdkConsentStandIn();
                crashTool = new PsdkCrashToolStandIn();
                gameLevelData = new PsdkGameLevelDataStandIn();
                locations = new PsdkLocationManagerStandIn();
                nativeCampaign = new PsdkNativeCampaignStandIn();
                rateUs = new PsdkRateUsStandIn();
                rewardedAds = new PsdkRewardedAdsStandIn();
                share = new PsdkShareStandIn();
                social = new PsdkSocialStandIn();
            }
            PsdkEventSystem events = PsdkSingleton<PsdkEventSystem>.Instance;
            events.OnFollowingFrames(() =>
            {
                Debug.Log("PSDK ready");
                events.RaisePsdkReady();
            });
            return true;
        }

        public void AppIsReady()
        {
            Debug.Log("PSDK: the app is ready");
        }

        public bool OnBackPressed()
        {
            return appLifeCycle != null && appLifeCycle.OnBackPressed();
        }

        public IPsdkAnalytics GetAnalyticsService() => analytics;
        public IPsdkAppLifeCycleManager GetAppLifecycleManager() => appLifeCycle;
        public IPsdkAppsFlyer GetAppsFlyerService() => appsFlyer;
        public IPsdkBanners GetBannersService() => banners;
        public IPsdkBilling GetBilling() => billing;
        public IPsdkConsent GetConsentService() => consent;
        public IPsdkCrashTool GetCrashMonitoringToolService() => crashTool;
        public IPsdkGameLevelData GetGameLevelDataService() => gameLevelData;
        public IPsdkLocationManagerService GetLocationManagerService() => locations;
        public IPsdkNativeCampaign GetNativeCampaign() => nativeCampaign;
        public IPsdkRateUs GetRateUs() => rateUs;
        public IPsdkRewardedAds GetRewardedAdsService() => rewardedAds;
        public IPsdkShare GetShare() => share;
        public IPsdkSocial GetSocial() => social;
    }
}
