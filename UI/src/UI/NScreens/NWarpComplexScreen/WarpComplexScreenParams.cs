/*
 * Screen parameters for the warp complex screen: the requested composition, params for the beacons
 * and repair workshop views, and a flag for resetting fleet values.
 */
using System.Linq;
using QUATELOR.Screens;
using SA.Shared.Logic.Modules.UserLogic.TWC;
using UI.NScreens.NLocalMapScreen;
using UI.NScreens.NWarpComplexScreen.Views;
using UI.NScreens.NWarpComplexScreen.ViewModels;

namespace UI.NScreens.NWarpComplexScreen
{
	public class WarpComplexScreenParams : BaseScreenParameters
	{
		public WarpComplexScreenView.ViewComposition ViewComposition;
		public WarpBeaconsViewParams ViewModelParamsWarpBeacons = new WarpBeaconsViewParams();
		public RepairWorkshopViewParams ViewModelParamsRepairWorkshop = new RepairWorkshopViewParams();
		public bool ResetFleetValues = true;

		/// <summary>
		/// A request for RepairWorkshop is returned as is. Any other composition falls back to
		/// RepairWorkshop when no slot of the current user can warp and the warp tutorial is not
		/// required.
		/// </summary>
		public WarpComplexScreenView.ViewComposition GetComposition()
		{
			if (ViewComposition != WarpComplexScreenView.ViewComposition.RepairWorkshop)
			{
				var client = GameClient.Instance;
				var user = client.User;
				if (!user.Warp.Slots.Any(x => x.CanWarp()) && !WarpBeaconsSoftTutorialViewModel.IsWarpTutorialRequired(user.Id))
					return WarpComplexScreenView.ViewComposition.RepairWorkshop;
			}
			return ViewComposition;
		}

		protected override ScreenParametersCompareResult CompareWithImpl(AbstractScreenParameters screenParameters)
		{
			// Reports equal to any other parameters, whatever their fields hold.
			return ScreenParametersCompareResult.I_AM_EQUAL;
		}
	}
}
