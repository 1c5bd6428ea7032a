using System.Collections.Generic;
using HyperCasual.PsdkSupport;
using UnityEngine;

namespace HyperCasual
{
    /// <summary>
    /// User statistics, kept in prefs as "stat_" + key and reported to the PSDK analytics.
    /// </summary>
    public static class StatisticsService
    {
        public static void SetStat(string key, int value)
        {
            Debug.LogFormat("StatisticsService::{0}::{1}", key, value);
            HCPlayerPrefs.SetInt("stat_" + key, value);
            LogDNA.Send("stat", new Dictionary<string, object> { { key, value } });
        }
    }
}
