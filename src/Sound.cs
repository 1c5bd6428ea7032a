/*
 * Names of sound effects passed to SoundManager and compared exactly, case included, with each
 * SoundFile's soundName in SoundEffectsList.
 */
using UnityEngine;

public static class Sound
{
    
    public const string Popup = "Popup";
    public const string FreezeCounter = "FreezeCounter";
    public const string MilestoneDone = "MilestoneDone";
    public const string Amazing = "Amazing";
    public const string WellDone = "WellDone";
    public const string Awesome = "Awesome";
    public const string GameOver = "GameOver";
    public const string ButtonTap = "ButtonTap";
    public const string CoinRoll = "CoinRoll";
    public const string Death = "Death";
    public const string LevelFinished = "LevelFinished";
    public const string PowerUpBomb = "PowerUpBomb";
    public const string PowerUpDouble = "PowerUpDouble";
    
    /// <summary>
    /// A pool of alternatives for celebration moments. Unlike the names above, it is a static field
    /// and not a constant.
    /// </summary>
    public static string[] celebrationSounds = { WellDone, Amazing, Awesome };
}
