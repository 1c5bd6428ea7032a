/*
 * Persistent singleton that records whether the force-online test result is the active variant.
 */
using UnityEngine;

namespace CoinRush.Components.ABTest
{
    public class ForceOnlineConfig : MonoBehaviour
    {
        public class AbTest
        {
            public const string testKey = "Update3_forceOnline";

            public const string control = "Control";
            public const string inactive = "Update3_defaultA";
            public const string active = "Update3_ForceOnlineB";
        }

        public static ForceOnlineConfig Instance { get; private set; }
        public static bool Exists => Instance != null;

        private bool abTestActive = false;

        public void Awake()
        {
            // A later copy keeps running but does not replace Instance.
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
        }

        public void HandleResponse(string abTestResult)
        {
            // Every other result, including control or null, counts as inactive.
            if (abTestResult == AbTest.active)
            {
                // Writes to the shared instance, whichever object receives the call.
                Instance.abTestActive = true;
            }
            else
            {
                Instance.abTestActive = false;
            }
        }

        public bool IsABTestActive()
        {
            return Instance.abTestActive;
        }
    }
}
