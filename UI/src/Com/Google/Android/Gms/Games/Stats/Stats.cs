using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// Entry point for the Player Stats API.
    /// </summary>
    public interface Stats
    {
        /// <summary>
        /// Asynchronously loads the stats for the player.
        /// </summary>
        PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(GoogleApiClient googleApiClient, bool forceReload);
    }
}
