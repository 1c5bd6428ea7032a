/*
 * Tags how a mission began for logging: new, after revive, or replay.
 */
namespace CoinRush.Logging
{
    public enum MissionStartType
    {
        New,
        AfterRevive,
        Replay,
    }
}
