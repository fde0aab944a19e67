/*
 * League tables for players and corporations, with lookups that turn a power value into a league
 * id and an id into its settings. League ids are treated as 1-based positions in their arrays. The
 * power lookups walk UserLeagues in array order, so they rely on MinPower rising through the
 * array. The constructor publishes the newest instance as Instance.
 */
namespace SA.Shared.Logic.Parameters
{
    public class LeaguesParams : BaseParams
    {
        public int OffsetsUpdateDayStartTimeM { get; set; }
        public int OffsetUpdatePeriodM { get; set; }

        public  UserLeagueParam[]         UserLeagues;
        public  LeagueParam[]             CorporationLeagues;

        public static LeaguesParams Instance { get; private set; }

        public LeaguesParams()
        {
            Instance = this;
        }

        /// <summary>
        /// Power below the first league gives id 0, which the int overload turns into null.
        /// </summary>
        public UserLeagueParam GetUserLeagueParams(long power)
        {
            var id = GetUserLeague(power);
            return GetUserLeagueParams(id);
        }

        public UserLeagueParam GetUserLeagueParams(int id)
        {
            // Id n maps to index n-1 whatever the Id field says; with three leagues, id 3 gives
            // the last one and 4 or 0 gives null.
            if (id <= 0 || UserLeagues.Length < id)
                return null;
            return UserLeagues[id-1];
        }

        public int? GetPrevLeagueId(int id)
        {
            if (id <= 1 || UserLeagues.Length < id)
                return   null;
            return id-1;
        }

        public int GetUserLeague(long power)
        {
            int result = 0;
            foreach (var league in UserLeagues)
            {
                // With MinPower 0, 100 and 500 and power 250, the loop passes the first two and
                // stops at the third, returning the second league's Id.
                if (league.MinPower > power)
                    break;
                result = league.Id;
            }
            return result;
        }

        /// <summary>
        /// Same walk, but returns the first league still out of reach, so 250 gives the third Id;
        /// once power reaches the top league, its own Id comes back.
        /// </summary>
        public int GetUserNextLeague(long power)
        {
            int result = 0;
            foreach (var league in UserLeagues)
            {
                if (league.MinPower > power)
                    return league.Id;
                result = league.Id;
            }
            return result;
        }

        public LeagueParam GetCorporationLeagueParams(int id)
        {
            if (id <= 0 || CorporationLeagues.Length < id)
                return null;
            return CorporationLeagues[id - 1];
        }
    }

    public class UserLeagueParam : LeagueParam
    {
        public int RecommendCorpCount { get; set; }
        public int RecommendationsRefreshPeriod { get; set; }
        public int RecommendationsRefreshThreshold { get; set; }
    }

    public class LeagueParam
    {
        public int Id;
        public long MinPower;
        public long MaxPower;
        public string LeagueName;
        public SA.Shared.Logic.Storable.Planet.ItemInfo[] Reward;
    }
}
