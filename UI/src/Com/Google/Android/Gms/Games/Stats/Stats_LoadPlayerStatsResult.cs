using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// Result of a call to Stats.loadPlayerStats.
    /// </summary>
    public interface Stats_LoadPlayerStatsResult : Result
    {
        /// <summary>Returns the PlayerStats object of the player.</summary>
        PlayerStats getPlayerStats();
    }
}
