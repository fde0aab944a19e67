/*
 * Reward center screen, reporting ScreenType.RewardCenter to the screen system.
 */
using QUATELOR.Screens;
using QUATELOR.Navigation;

namespace UI.NScreens
{
	public class RewardCenterScreen : QUATELORScreenMVVM<RewardCenterScreenParameters>, IFunctionOwner, IScreenRouteOwner
	{
		public override ScreenType ScreenType => ScreenType.RewardCenter;
	}
}
