using System;
using JetBrains.Annotations;
using UnityEngine;

namespace HyperCasual {
    /// <summary>
    /// This class is a wrapper without encrypting/decrypting the saved strings.
    /// </summary>
    public static class HCPlayerPrefs {

        /// <summary>
        /// Checks if key exists in playerprefs.
        /// </summary>
        /// <param name="name">playerprefs key</param>
        public static bool HasKey ([NotNull] string name)
        {
            return PlayerPrefs.HasKey(name);
        }
        
        //EXTENSION METHODS
        /// <summary>
        /// Extension method to set int value in playerprefs.
        /// </summary>
        /// <param name="key">playerprefs key</param>
        public static void SetPlayerPref(this int value, [NotNull] string key) {
            SetInt(key, value);
        }

        /// <summary>
        /// Extension method to set bool value in playerprefs.
        /// </summary>
        /// <param name="key">playerprefs key</param>
        public static void SetPlayerPref(this bool value, [NotNull] string key) {
            SetBool(key, value);
        }

        /// <summary>
        /// Extension method to set string value in playerprefs.
        /// </summary>
        /// <param name="key">playerprefs key</param>
        public static void SetPlayerPref(this string value, [NotNull] string key) {
            SetString(key, value);
        }

        /// <summary>
        /// Extension method to set float value in playerprefs.
        /// </summary>
        /// <param name="key">playerprefs key</param>
        public static void SetPlayerPref(this float value, [NotNull] string key) {
            SetFloat(key, value);
        }
        
        public static void SetPlayerPref(this DateTime value, [NotNull] string key) {
            SetDateTime(key, value);
        }

        //PUBLIC METHODS
        public static void SetInt([NotNull] string name, int value) {
            PlayerPrefs.SetInt(name, value);
        }

        public static void SetFloat([NotNull] string name, float value)	{
            PlayerPrefs.SetFloat(name, value);
        }

        /// <summary>
        /// Bools are stored as ints, 1 or 0, under the same key type as SetInt.
        /// </summary>
        public static void SetBool([NotNull] string name, bool value) {
            PlayerPrefs.SetInt(name, value ? 1 : 0);
        }

        public static void SetString([NotNull]string name, string value) {
            PlayerPrefs.SetString(name, value);
        }

        public static int GetInt([NotNull] string name, int defaultValue = 0) {
            return PlayerPrefs.GetInt(name, defaultValue);
        }

        public static float GetFloat([NotNull] string name, float defaultValue = 0.0f) {
            return PlayerPrefs.GetFloat(name, defaultValue);
        }

        /// <summary>
        /// Any nonzero int reads as true. For example, a value written by SetInt(name, 5) reads
        /// back as true.
        /// </summary>
        public static bool GetBool([NotNull] string name, bool defaultValue = false) {
            return PlayerPrefs.GetInt(name, defaultValue ? 1 : 0) != 0;
        }

        public static string GetString([NotNull] string name, string defaultValue = "") {
            return PlayerPrefs.GetString(name, defaultValue);
        }

        /// <summary>
        /// Removes every PlayerPrefs key, not only the keys written through this class.
        /// </summary>
        public static void DeleteAll() {
            PlayerPrefs.DeleteAll();
        }

        /// <summary>
        /// The setters change PlayerPrefs in memory. Save writes them to disk before the app quits.
        /// </summary>
        public static void Save() {
            PlayerPrefs.Save();
        }


        /// <summary>
        /// Stored as the DateTime.ToBinary long in text form, which keeps the DateTimeKind.
        /// </summary>
        public static void SetDateTime(string name, DateTime value)
        {
            PlayerPrefs.SetString(name,value.ToBinary().ToString());
        }
        
        /// <summary>
        /// A missing or empty key returns defaultValue. Text that is not a valid long is logged and
        /// also returns defaultValue instead of throwing.
        /// </summary>
        public static DateTime GetDateTime (string name, DateTime defaultValue)
        {
            var saved_string = PlayerPrefs.GetString(name, string.Empty);
            if (string.IsNullOrEmpty(saved_string))
            {
                return defaultValue;
            }

            try
            {
                return DateTime.FromBinary(Convert.ToInt64(saved_string));
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return defaultValue;
            }
        }
    }
}
