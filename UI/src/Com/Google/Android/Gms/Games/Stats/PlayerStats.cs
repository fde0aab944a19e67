namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// Contains statistical information about a player.
    /// </summary>
    public interface PlayerStats
    {
        /// <summary>Returns the player's average number of seconds played per session.</summary>
        float getAverageSessionLength();

        /// <summary>Returns the probability in the range [0,1] that this player will churn after the next day.</summary>
        float getChurnProbability();

        /// <summary>Returns the number of days since the player's last play session.</summary>
        int getDaysSinceLastPlayed();

        /// <summary>Returns the number of purchases this player has made.</summary>
        int getNumberOfPurchases();

        /// <summary>Returns a rough estimation of the total number of player's sessions to date.</summary>
        int getNumberOfSessions();

        /// <summary>Returns this player's session count percentile against all players.</summary>
        float getSessionPercentile();

        /// <summary>Returns the player's spend percentile against all paying players.</summary>
        float getSpendPercentile();

        /// <summary>Returns the probability in the range 0-1 that this player will spend in the next 28 days.</summary>
        float getSpendProbability();

        /// <summary>Returns the probability in the range 0-1 that a player will spend at a high level in the next 28 days.</summary>
        float getHighSpenderProbability();

        /// <summary>Returns this player's spend estimate for the next 28 days, from 0.0 (low) to 100.0 (high).</summary>
        float getTotalSpendNext28Days();
    }
}
