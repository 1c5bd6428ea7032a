/*
 * Reads PlayerPrefs values and first saves the given default under any missing key. The stored
 * value is then returned: Int(key, 3) on a missing key writes 3 and returns 3, while an existing 1
 * comes back unchanged.
 */
using UnityEngine;

namespace CoinRush.Utilities
{
    public static class GetPrefs
    {
        public static float Float(string key, float default_value = 0.0f)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                Debug.LogWarningFormat("Missing Key::{0}\nDefault::{1}", key, default_value);
                // Because the default is written and not just returned, every later read sees it
                // until the key is changed.
                PlayerPrefs.SetFloat(key, default_value);
            }

            Debug.LogFormat("Getting::{0}::{1}", key, default_value);
            return PlayerPrefs.GetFloat(key);
        }

        public static int Int(string key, int default_value = 0)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                Debug.LogWarningFormat("Missing Key::{0}\nDefault::{1}", key, default_value);
                PlayerPrefs.SetInt(key, default_value);
            }

            Debug.LogFormat("Getting::{0}::{1}", key, default_value);
            Debug.Log($"CoinRush.Utilities Int:{PlayerPrefs.GetInt(key)}");
            return PlayerPrefs.GetInt(key);
        }
    }
}
