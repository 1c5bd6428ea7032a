/// <summary>
/// PlayerPrefs keys of CoinRush.Data.GamePrefs; Types lists them for the StringInList dropdown.
/// </summary>
public static class GamePrefsKeys
{
    public const string CurrentLevel = "CurrentLevel";
    public const string HighestCompletedLevel = "HighestCompletedLevel";
    public const string HasLostOnce = "HasLostOnce";
    public const string LevelCamera = "LevelCamera";
    public const string NativeCampaignShouldShowCount = "NativeCampaignShouldShowCount";
    public const string Currency = "Currency";

    /// <summary>
    /// Types repeats each constant once, in declaration order; a new key has to be added here as
    /// well as declared above to appear in the list.
    /// </summary>
    public static readonly string[] Types =
    {
        CurrentLevel,
        HighestCompletedLevel,
        HasLostOnce,
        LevelCamera,
        NativeCampaignShouldShowCount,
        Currency,
    };
}
