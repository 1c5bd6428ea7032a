// Stand-in for the PSDK (TabTale.Plugins.PSDK): analytics, app life cycle, AppsFlyer, consent, crash tool,
// game level data (GLD), rate us and share; each logs what it is asked.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    public class PsdkAnalyticsStandIn : IPsdkAnalytics
    {
        /// <summary>
        /// For tests only: the response every engagement request gets; null gives an empty one.
        /// </summary>
        public static Dictionary<string, object> EngagementResponse { get; set; }

        public void LogEvent(long targets, string eventName, IDictionary<string, object> eventParams, bool timed)
        {
            Debug.Log("PSDK analytics: " + eventName + Describe(eventParams));
        }

        /// <summary>
        /// Accepts the request and answers on the next frame, with an empty response (no test group
        /// for this player) unless a test set EngagementResponse.
        /// </summary>
        public bool RequestEngagement(string decisionPoint, IDictionary<string, object> parameters)
        {
            Debug.Log("PSDK analytics engagement: " + decisionPoint + Describe(parameters));
            PsdkEventSystem events = PsdkSingleton<PsdkEventSystem>.Instance;
            Dictionary<string, object> response = EngagementResponse ?? new Dictionary<string, object>();
            events.OnFollowingFrames(() => events.RaiseRequestEngagementComplete(decisionPoint, response));
            return true;
        }

        private static string Describe(IDictionary<string, object> parameters)
        {
            if (parameters == null)
                return string.Empty;
            return " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
        }
    }

    internal class PsdkAppLifeCycleStandIn : IPsdkAppLifeCycleManager
    {
        public bool OnBackPressed()
        {
            Debug.Log("PSDK app life cycle: back pressed, not consumed");
            return false;
        }

        public void SetConfigParams(int param1, int param2, int param3)
        {
            Debug.Log("PSDK app life cycle: config params " + param1 + ", " + param2 + ", " + param3);
        }
    }

    internal class PsdkAppsFlyerStandIn : IPsdkAppsFlyer
    {
        public void ReportPurchase(string revenue, string currency)
        {
            Debug.Log("PSDK AppsFlyer: purchase " + revenue + " " + currency);
        }
    }

    internal class PsdkConsentStandIn : IPsdkConsent
    {
        public void ShowPrivacySettings()
        {
            Debug.Log("PSDK consent: privacy settings shown");
        }

        public bool ShouldShowPrivacyPolicyOption()
        {
            return false;
        }
    }

    internal class PsdkCrashToolStandIn : IPsdkCrashTool
    {
        public void AddBreadCrumb(string breadCrumb)
        {
            Debug.Log("PSDK crash tool: " + breadCrumb);
        }
    }

    /// <summary>
    /// No remote level data: the game keeps its own.
    /// </summary>
    internal class PsdkGameLevelDataStandIn : IPsdkGameLevelData
    {
        public string GetDataFileContent(string path, string extension)
        {
            Debug.Log("PSDK game level data: " + path + "." + extension + " (none)");
            return null;
        }
    }

    /// <summary>
    /// Asks for a rating once, at the third large satisfaction point; the count is kept in
    /// PlayerPrefs, as the PSDK keeps it across sessions.
    /// </summary>
    internal class PsdkRateUsStandIn : IPsdkRateUs
    {
        public bool LargeSatisfactionPointReached()
        {
            int points = PlayerPrefs.GetInt("psdk_rate_us_points") + 1;
            PlayerPrefs.SetInt("psdk_rate_us_points", points);
            return points == 3;
        }

        public void NeverShow()
        {
            Debug.Log("PSDK rate us: never show");
        }

        public void Show(bool userAction)
        {
            Debug.Log("PSDK rate us: shown" + (userAction ? " by the user" : string.Empty));
        }
    }

    internal class PsdkShareStandIn : IPsdkShare
    {
        public void ShareWithImage(string subject, string body, string url, string header)
        {
            Debug.Log("PSDK share: " + subject + " | " + body + " | " + url + " | " + header);
        }
    }
}
