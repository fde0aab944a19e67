/*
 * Parameters for a league list: the league type, the player's own entity, and the league settings
 * looked up once in the constructor from type and level through LeagueHelper.
 */
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Transferable;

namespace UI.NScreens.LeagueScreen.Model
{
    public class LeagueEntityListParams : ViewParamsBase
    {
        public LeagueEntityListParams(LeagueType type, LeagueLevel level, LeagueEntity myEntity)
        {
            Mode = type;
            League = LeagueHelper.GetLeagueParams(type, level);
            MyEntity = myEntity;
        }

        public LeagueParam League { get; private set; }
        public LeagueEntity MyEntity { get; private set; }
        public LeagueType Mode { get; private set; }
    }
}
