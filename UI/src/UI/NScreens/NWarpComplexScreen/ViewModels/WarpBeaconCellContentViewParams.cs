/*
 * Carries the slot contents that a content cell view model reads, plus a refresh-on-activate flag
 * that defaults to true.
 */
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Modules.UserLogic.TWC;

namespace UI.NScreens.NWarpComplexScreen.ViewModels
{
	public class WarpBeaconCellContentViewParams : ViewParamsBase
	{
		public WarpSlotContents WarpSlotContents;
		public bool RefreshOnActivate = true;

		public WarpBeaconCellContentViewParams(WarpSlotContents warpSlotContents)
		{
			WarpSlotContents = warpSlotContents;
		}
	}
}
