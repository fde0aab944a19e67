/*
 * Registers the league reward subscreen under its own screen type.
 */
using QUATELOR.Screens;

namespace UI.NScreens.LeagueRewardSubScreen
{
    public class LeagueRewardSubScreen : QUATELORSubScreenMVVM<LeagueRewardSubScreenParameters>
    {
        public override ScreenType ScreenType { get { return ScreenType.LeagueReward; } }
    }
}
