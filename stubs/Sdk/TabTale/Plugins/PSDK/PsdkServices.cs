// Stand-in for the PSDK (TabTale.Plugins.PSDK): the service interfaces the game calls.
using System.Collections.Generic;
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    public interface IPsdkAnalytics
    {
        void LogEvent(long targets, string eventName, IDictionary<string, object> eventParams, bool timed);
        bool RequestEngagement(string decisionPoint, IDictionary<string, object> parameters);
    }

    public interface IPsdkAppLifeCycleManager
    {
        bool OnBackPressed();
        void SetConfigParams(int param1, int param2, int param3);
    }

    public interface IPsdkAppsFlyer
    {
        void ReportPurchase(string revenue, string currency);
    }

    public interface IPsdkBanners
    {
        bool Hide();
        bool IsActive();
    }

    public interface IPsdkBilling
    {
        void InitBilling();
        void RestorePurchases();
        void PurchaseItem(string iapId);
        void ClearTransactions();
        bool IsRestoreInProgress();
        bool IsPurchaseInProgress();
        bool IsPurchased(string iapId);
        bool IsConsumable(string iapId);
        bool IsNoAdsItem(string iapId);
        string GetLocalizedPriceString(string iapId);
        string GetISOCurrencySymbol(string iapId);
        decimal GetPriceInLocalCurrency(string iapId);
    }

    public interface IPsdkConsent
    {
        void ShowPrivacySettings();
        bool ShouldShowPrivacyPolicyOption();
    }

    public interface IPsdkCrashTool
    {
        void AddBreadCrumb(string breadCrumb);
    }

    public interface IPsdkGameLevelData
    {
        string GetDataFileContent(string path, string extension);
    }

    public interface IPsdkLocationManagerService
    {
        long ReportLocation(string location);
        bool IsLocationReady(string location);
        bool IsViewVisible();
        long Show(string location);
    }

    public interface IPsdkNativeCampaign
    {
        bool Show(string location);
        bool ShowLocation(string location, RectTransform display, Camera displayCamera);
        bool HideLocation(string location);
    }

    public interface IPsdkRateUs
    {
        bool LargeSatisfactionPointReached();
        void NeverShow();
        void Show(bool userAction);
    }

    public interface IPsdkRewardedAds
    {
        bool ShowAd();
    }

    public interface IPsdkShare
    {
        void ShareWithImage(string subject, string body, string url, string header);
    }

    public interface IPsdkSocial
    {
        void Init();
        void Authenticate();
        void SignOut();
        bool IsAuthenticated();
        void SetPlayerScore(string leaderboardId, long score);
        void ReportProgress(string achievementId, float progress);
        void ShowLeaderboard();
        void ShowAchievements();
    }
}
