// Stand-in for Google Play services (Com.Google.Android.Gms): only the types the GMS files in src name;
// nothing calls them.
namespace Com.Google.Android.Gms.Common.Api
{
    public interface Status
    {
    }

    public interface GoogleApiClient
    {
    }

    public interface PendingResult<R>
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats
    {
    }

    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
