using System.Collections.Generic;
using UnityEngine;

namespace HyperCasual
{
    /// <summary>
    /// One A/B test. State, Group and DidSendRemoveUsers are saved in prefs under keys made from
    /// test_key, so the test keeps its result across launches.
    /// </summary>
    [CreateAssetMenu(fileName = "ABTestData", menuName = "[HyperCasual]/AB Test Data")]
    public class ABTestData : ScriptableObject
    {
        public string test_key;

        /// <summary>
        /// The group names this game knows how to apply.
        /// </summary>
        public List<string> validResponses;

        public string State
        {
            get { return HCPlayerPrefs.GetString(Key("State")); }
            set { HCPlayerPrefs.SetString(Key("State"), value); }
        }

        public string Group
        {
            get { return HCPlayerPrefs.GetString(Key("Group")); }
            set { HCPlayerPrefs.SetString(Key("Group"), value); }
        }

        public bool DidSendRemoveUsers
        {
            get { return HCPlayerPrefs.GetBool(Key("DidSendRemoveUsers")); }
            set { HCPlayerPrefs.SetBool(Key("DidSendRemoveUsers"), value); }
        }

        private string Key(string field)
        {
            return "abtest_" + test_key + "_" + field;
        }
    }
}
