/*
 * Persistent singleton that picks which level list the game uses from a test result. The default
 * list is set in Awake, the optimized list on an active result, and SetBTest can force either
 * choice.
 */
using CoinRush.Data;
using UnityEngine;

namespace CoinRush.Components.ABTest
{
    public class LevelOptimizationConfig : MonoBehaviour
    {
        public LevelListData LevelsListDefault;
        public LevelListData LevelsListOptimized;
        public LevelListData LevelsList;

        public class AbTest
        {
            public const string testKey = "Update2_LevelFunnelOptimization";

            public const string control = "Control";
            public const string inactive = "Update2_defaultLevelFunnelA";
            public const string active = "Update2_newLevelFunnelB";
        }

        /// <summary>
        /// Set by the first object to awake. Later calls on any copy read and write this instance.
        /// </summary>
        public static LevelOptimizationConfig Instance { get; private set; }
        public static bool Exists => Instance != null;

        private bool abTestActive = false;

        public void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
                // Only the first copy starts on the default list; a later copy leaves the list
                // the test chose.
                Instance.LevelsList = Instance.LevelsListDefault;
            }
        }

        public void HandleResponse(string abTestResult)
        {
            // Any result other than the active variant, including control or null, selects the
            // default list.
            if (abTestResult == AbTest.active)
            {
                Instance.LevelsList = Instance.LevelsListOptimized;
                Instance.abTestActive = true;
            }
            else
            {
                Instance.LevelsList = Instance.LevelsListDefault;
                Instance.abTestActive = false;
            }
        }

        public bool IsABTestActive()
        {
            return Instance.abTestActive;
        }

        /// <summary>
        /// Sets the flag and the list together, so they always agree.
        /// </summary>
        public void SetBTest(bool abTestActive)
        {
            Instance.abTestActive = abTestActive;
            Instance.LevelsList = abTestActive ? Instance.LevelsListOptimized : Instance.LevelsListDefault;
        }
    }
}
