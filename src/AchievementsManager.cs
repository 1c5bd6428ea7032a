/*
 * Tracks achievement progress and reports it through the PSDK wrapper. Game events call the Report
 * methods, which read a stored fraction from PlayerPrefs, add a fixed step and pass the result to
 * unlock. Finished levels map a few specific level numbers to one-shot unlocks. unlock turns the
 * fraction into a whole percentage and reports it under the ID from achievementKeys. It records
 * the fraction under the matching achievementResultKeys entry only when the report is accepted.
 * Both arrays are indexed by the enum value minus one, so their order must follow the
 * AchievementType values.
 */
using UnityEngine;
using HyperCasual.PsdkSupport;
using CoinRush.Skins;

public static class AchievementsManager
{
    /// <summary>
    /// Event counts for full progress; the last three are divided into one to get the step each
    /// event adds to a stored fraction.
    /// </summary>
    public static int spareChangeThreshold = 10;
    public static int moMoneyThreshold = 99;
    public static int coinTossThreshold = 20;
    public static int flipCoinThreshold = 100;

    private static string totalCoinsCollectedKey = "TotalCoinsCollected";

    /// <summary>
    /// Platform achievement IDs, parallel to achievementResultKeys: the same index names one
    /// achievement in both arrays.
    /// </summary>
    private static readonly string[] achievementKeys =
    {
        "YOUR_ACHIEVEMENT_ID_1",
        "YOUR_ACHIEVEMENT_ID_2",
        "YOUR_ACHIEVEMENT_ID_3",
        "YOUR_ACHIEVEMENT_ID_4",
        "YOUR_ACHIEVEMENT_ID_5",
        "YOUR_ACHIEVEMENT_ID_6",
        "YOUR_ACHIEVEMENT_ID_7",
        "YOUR_ACHIEVEMENT_ID_8",
        "YOUR_ACHIEVEMENT_ID_9",
        "YOUR_ACHIEVEMENT_ID_10",
    };

    static string[] achievementResultKeys =
    {
        "ACHIEVEMENT_RESULT_COIN_VOYAGE",
        "ACHIEVEMENT_RESULT_COIN_LEVEL_11",
        "ACHIEVEMENT_RESULT_COIN_LEVEL_25",
        "ACHIEVEMENT_RESULT_COIN_LEVEL_50",
        "ACHIEVEMENT_RESULT_COIN_COLLECTOR",
        "ACHIEVEMENT_RESULT_COIN_MASTER",
        "ACHIEVEMENT_RESULT_SPARE_CHANGE",
        "ACHIEVEMENT_RESULT_MO_MONEY_MO_PROBLEMS",
        "ACHIEVEMENT_RESULT_COIN_TOSS",
        "ACHIEVEMENT_RESULT_FLIP_THE_COIN",
    };

    public static string GetAchievementKey(AchievementType type)
    {
        return achievementKeys[GetAchievementIndex(type)];
    }

    public static void ReportFinishedLevel(int levelNum)
    {
        PSDKWrapper.NativeLog("In Achievements: Level finished " + levelNum);
        // Case values are one less than the numbers in the level achievement names; any other
        // level passes NONE, which unlock ignores.
        switch (levelNum)
        {
            case 4:
                unlock(AchievementType.COIN_VOYAGE);
                break;

            case 10:
                unlock(AchievementType.COIN_LEVEL_11);
                break;

            case 24:
                unlock(AchievementType.COIN_LEVEL_25);
                break;

            case 49:
                unlock(AchievementType.COIN_LEVEL_50);
                break;

            default:
                unlock(AchievementType.NONE);
                break;
        }
    }

    public static int GetAchievementIndex(AchievementType type)
    {
        // An enum value of 1 maps to index 0 of both arrays; unlock returns on NONE before
        // indexing.
        return (int)type - 1;
    }

    public static void unlock(AchievementType type, float progress = 1)
    {
        PSDKWrapper.NativeLog("In Achievements: ");
        if (type == AchievementType.NONE)
            return;

        // Converts the fraction to a whole percent, rounded up: one coin step of 1/99 gives
        // 1.0101, which becomes 2.
        float progressNum = Mathf.CeilToInt(progress * 100);
        string resultKey = achievementResultKeys[GetAchievementIndex(type)];
        string achievementID = GetAchievementKey(type);

        PSDKWrapper.NativeLog("Trying to log achievement: " + resultKey + " progress: " + progressNum);
        // Skips the SDK call when the stored fraction already equals this one, so repeating the
        // same progress does not report again.
        if (!PlayerPrefs.HasKey(resultKey) || PlayerPrefs.GetFloat(resultKey) != progress)
        {
            // The fraction is saved only when the wrapper reports success; after a rejected
            // report, the next Report call adds its step to the older stored value.
            if (PSDKWrapper.Instance.RequestReportAchivement(achievementID, progressNum))
            {
                PlayerPrefs.SetFloat(resultKey, progress);
                PlayerPrefs.Save();
            }
        }
    }

    public static void ReportCoinCollected()
    {
        string resultKey = achievementResultKeys[GetAchievementIndex(AchievementType.MO_MONEY_MO_PROBLEMS)];
        float progress = PlayerPrefs.GetFloat(resultKey);

        // Stops adding once the stored fraction passes 1, which takes about 99 coins at 1/99 each.
        if (progress <= 1)
        {
            progress += 1f / moMoneyThreshold;
            unlock(AchievementType.MO_MONEY_MO_PROBLEMS, progress);
        }
    }

    public static void ReportSkinUnlocked(bool isPremium = true)
    {
        string resultKey = achievementResultKeys[GetAchievementIndex(AchievementType.COIN_MASTER)];
        float progress = PlayerPrefs.GetFloat(resultKey);

        // Uses float division: with 11 skins each unlock adds 0.1, and a divisor of zero gives
        // infinity instead of throwing.
        progress += 1f / (SkinsState.instance.GetTotalNumOfSkins() - 1);
        unlock(AchievementType.COIN_MASTER, progress);

        if (isPremium)
        {
            resultKey = achievementResultKeys[GetAchievementIndex(AchievementType.COIN_COLLECTOR)];
            progress = PlayerPrefs.GetFloat(resultKey);

            progress += 1f / SkinsState.instance.GetNumOfPremiumSkins();
            unlock(AchievementType.COIN_COLLECTOR, progress);
        }
    }

    public static void ReportCoinDeath(bool isFall = false)
    {
        string resultKey = achievementResultKeys[GetAchievementIndex(AchievementType.FLIP_THE_COIN)];
        float progress = PlayerPrefs.GetFloat(resultKey);

        // Every death adds 1/100 and falls also add 1/20. Unlike coin collection there is no cap,
        // so the fraction can pass 1 and the reported percentage can pass 100.
        progress += 1f / flipCoinThreshold;
        unlock(AchievementType.FLIP_THE_COIN, progress);

        if (isFall)
        {
            resultKey = achievementResultKeys[GetAchievementIndex(AchievementType.COIN_TOSS)];
            progress = PlayerPrefs.GetFloat(resultKey);

            progress += 1f / coinTossThreshold;
            unlock(AchievementType.COIN_TOSS, progress);
        }
    }

}
