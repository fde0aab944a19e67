/*
 * Registers the league get-reward subscreen under its own screen type, taking league reward
 * parameters.
 */
using QUATELOR.Screens;
using UI.NScreens.LeagueRewardSubScreen;

namespace UI.NScreens.LeagueGetRewardSubScreen
{
	public class LeagueGetRewardSubScreen : QUATELORSubScreenMVVM<LeagueRewardSubScreenParameters>
	{
		public override ScreenType ScreenType { get { return ScreenType.LeagueGetReward; } }
	}
}
