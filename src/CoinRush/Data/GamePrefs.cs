/*
 * Saved integers are read and written through HCPlayerPrefs. Each setting is an IntPref that binds
 * one GamePrefsKeys name to its default. Nothing is cached, so every getter returns whatever the
 * key last held, and every setter writes through at once. The public methods only forward to the
 * private IntPrefs. HasPlayedBefore is the one method that combines two of them. Currency is the
 * only IntPref exposed directly, so callers use its Get and Set themselves.
 */
using HyperCasual;

namespace CoinRush.Data
{
    /// <summary>
    /// Saved progress and settings, in PlayerPrefs under the GamePrefsKeys names. Levels are
    /// zero-based; no completed level reads as -1.
    /// </summary>
    public static class GamePrefs
    {
        public static readonly IntPref Currency = new IntPref(GamePrefsKeys.Currency, 0);

        private static readonly IntPref CurrentLevel = new IntPref(GamePrefsKeys.CurrentLevel, 0);
        /// <summary>
        /// The default of -1 keeps "none completed" apart from "level 0 completed", which stores 0.
        /// </summary>
        private static readonly IntPref HighestCompletedLevel = new IntPref(GamePrefsKeys.HighestCompletedLevel, -1);
        /// <summary>
        /// Only a setter is exposed here; this class never reads the value back.
        /// </summary>
        private static readonly IntPref HasLostOnce = new IntPref(GamePrefsKeys.HasLostOnce, 0);
        private static readonly IntPref LevelCamera = new IntPref(GamePrefsKeys.LevelCamera, 0);
        private static readonly IntPref NativeCampaignShouldShowCount = new IntPref(GamePrefsKeys.NativeCampaignShouldShowCount, 0);

        public static int GetCurrentLevel()
        {
            return CurrentLevel.Get();
        }

        public static void SetCurrentLevel(int level)
        {
            CurrentLevel.Set(level);
        }

        public static int GetHighestCompletedLevel()
        {
            return HighestCompletedLevel.Get();
        }

        public static void SetHighestCompletedLevel(int level)
        {
            HighestCompletedLevel.Set(level);
        }

        public static void SetHasLostOnce(int value)
        {
            HasLostOnce.Set(value);
        }

        public static int GetLevelCamera()
        {
            return LevelCamera.Get();
        }

        public static void SetLevelCamera(int index)
        {
            LevelCamera.Set(index);
        }

        public static int GetNativeCampaignShouldShowCount()
        {
            return NativeCampaignShouldShowCount.Get();
        }

        public static void SetNativeCampaignShouldShowCount(int count)
        {
            NativeCampaignShouldShowCount.Set(count);
        }

        /// <summary>
        /// A returning player has completed a level or moved past the first one.
        /// </summary>
        public static bool HasPlayedBefore()
        {
            // On a fresh start the highest completed level is -1 and the current level is 0, so
            // this returns false. After level 0 is completed, the highest becomes 0 and it returns
            // true. A player moved to level 1 without completing anything also gets true.
            return GetHighestCompletedLevel() >= 0 || GetCurrentLevel() > 0;
        }

        /// <summary>
        /// Holds no value of its own. Every Get passes the default to HCPlayerPrefs, so a key that
        /// was never written reads as that default.
        /// </summary>
        public sealed class IntPref
        {
            private readonly string key;
            private readonly int defaultValue;

            public IntPref(string key, int defaultValue)
            {
                this.key = key;
                this.defaultValue = defaultValue;
            }

            public int Get()
            {
                return HCPlayerPrefs.GetInt(key, defaultValue);
            }

            public void Set(int value)
            {
                HCPlayerPrefs.SetInt(key, value);
            }
        }
    }
}
