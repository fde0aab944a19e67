/*
 * Immutable bundle of a league type, a level and a shared render pool. LeagueSystemItem activates
 * with it and LeagueSystemItemViewModel reads it.
 */
using QUATELOR.Common.BaseMVVM;
using UI.NScreens.LeagueScreen.Model;

namespace UI.NScreens
{
    public class LeagueSystemItemParams : ViewParamsBase
    {
        public LeagueSystemItemParams(LeagueType leagueType, 
            LeagueLevel currentLevel, 
            LeagueRenderObjectsPool renderPool)
        {
            LeagueType = leagueType;
            CurrentLevel = currentLevel;
            RenderPool = renderPool;
        }

        public LeagueType LeagueType { get; private set; }
        public LeagueLevel CurrentLevel { get; private set; }
        public LeagueRenderObjectsPool RenderPool { get; private set; }
    }
}
