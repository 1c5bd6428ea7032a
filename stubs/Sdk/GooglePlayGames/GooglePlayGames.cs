// Stand-in for the Google Play Games plugin (GooglePlayGames): only the types the plugin files in src name;
// nothing calls them.
namespace GooglePlayGames
{
    public interface TokenClient
    {
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
    }

    public enum CommonStatusCodes
    {
    }

    public class PlayerStats
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    // Only so the namespace exists for a using directive in src.
    public interface ISavedGameMetadata
    {
    }
}

namespace GooglePlayGames.Native.Cwrapper
{
    // Only so the namespace exists for a using directive in src.
    public static class Types
    {
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public abstract class PlatformConfiguration
    {
    }
}
