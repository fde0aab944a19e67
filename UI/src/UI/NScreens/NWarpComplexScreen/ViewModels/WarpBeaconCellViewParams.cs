/*
 * Carries the warp slot from which a beacon cell view model reads its type, state and contents.
 */
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Modules.UserLogic.TWC;

namespace UI.NScreens.NWarpComplexScreen.ViewModels
{
	public class WarpBeaconCellViewParams : ViewParamsBase
	{
		public WarpSlot WarpSlot;

		public WarpBeaconCellViewParams(WarpSlot warpSlot)
		{
			WarpSlot = warpSlot;
		}
	}
}
