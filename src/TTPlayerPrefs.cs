using HyperCasual;

/// <summary>
/// The same prefs as HCPlayerPrefs, under the name SoundManager uses.
/// </summary>
public static class TTPlayerPrefs
{
    public static int GetInt(string key, int defaultValue)
    {
        return HCPlayerPrefs.GetInt(key, defaultValue);
    }
}
