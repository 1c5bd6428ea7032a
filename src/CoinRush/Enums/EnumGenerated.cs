/*
 * Run settings: level or endless, how a run starts and ends, endless generation and shuffling, and
 * screen push behavior.
 */
namespace CoinRush.Enums
{
    public enum EndlessGeneratorType
    {
        Shuffled,
        FromPrefabList,
    }

    public enum RunResultType
    {
        Completed,
        Failed,
        Abandoned,
    }

    public enum RunStartType
    {
        New,
        Retry,
        Revive,
    }

    public enum RunType
    {
        Level,
        Endless,
    }

    public enum ScreenPushMode
    {
        KeepPreviousActive,
        DeactivatePrevious,
    }

    public enum ShuffleType
    {
        Random,
        Linear,
    }
}
