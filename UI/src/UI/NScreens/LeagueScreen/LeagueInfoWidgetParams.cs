/*
 * Immutable view parameters for a league info widget: the league parameter, the league type, and a
 * flag marking the viewer's own league, which defaults to false.
 */
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Parameters;
using UI.NScreens.LeagueScreen.Model;

namespace UI.NScreens.LeagueScreen
{
    public class LeagueInfoWidgetParams : ViewParamsBase
    {
        public LeagueInfoWidgetParams(LeagueParam leagueParam, LeagueType leagueType, bool isMyLeague = false)
        {
            LeagueParam = leagueParam;
            LeagueType = leagueType;
            IsMyLeague = isMyLeague;
        }

        public LeagueParam LeagueParam { get; private set; }
        public LeagueType LeagueType { get; private set; }
        public bool IsMyLeague { get; private set; }
    }
}
