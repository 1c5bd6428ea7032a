/// <summary>
/// Shared game constants and enums: scene name strings, text identifiers, currency, level,
/// achievement, withdrawal item, red-packet source and tracking backend. Code that compares against
/// these strings should use the constants, so that a value changes in one place.
/// </summary>
public static class SceneName
{
    public const string Init = "1_Init";
    public const string Menu = "2_Menu";
    public const string Game = "3_Game";
}

public enum GameState
{
    mainMenu,
    gameOver
}

public enum CurrencyType
{
    Coins,
}


public static class TextIds
{
    public const string tapToPlay = "TAP TO PLAY";
    public const string unlocked = "unlocked";
}

public enum LevelType {
    New,
    Next
}

/// <summary>
/// NONE is the first member, value 0, so default(AchievementType) is NONE.
/// </summary>
public enum AchievementType{
    NONE,
    COIN_VOYAGE,
    COIN_LEVEL_11,
    COIN_LEVEL_25,
    COIN_LEVEL_50,
    COIN_COLLECTOR,
    COIN_MASTER, 
    SPARE_CHANGE,
    MO_MONEY_MO_PROBLEMS,
    COIN_TOSS,
    FLIP_THE_COIN
}

public enum TixianItemType
{
    yuan_1,
    yuan_5,
    yuan_20,
    yuan_50,
    yuan_100,
    yuan_500,
}

public enum RedOpenType
{
    Day,// 签到领红包
    NotDay,
    Shop, // 商店开红包
    InGame, // 局内拿红包 
    GameOver, // 结算领红包
}

public enum EventTrackType 
{
    garletra,
    umeng,// 友盟
}
