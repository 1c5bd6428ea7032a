using UnityEngine;

namespace HyperCasual
{
    /// <summary>
    /// User statistics, kept in prefs as "stat_" + key.
    /// </summary>
    public static class StatisticsService
    {
        public static void SetStat(string key, int value)
        {
            Debug.LogFormat("StatisticsService::{0}::{1}", key, value);
            HCPlayerPrefs.SetInt("stat_" + key, value);
        }
    }
}
