/*
 * Bundles the partial-warp view model with two callbacks for the partial-warp sub screen; the
 * constructor stores each argument as given.
 */
using QUATELOR.Screens;
using SA.Shared;
using System;

namespace UI.NSubScreens.NWarpPartialSubScreen
{
    /// <summary>
    /// OnWarpedCallback is called through SafeInvoke, and OnShowRepairWorkshop is called with
    /// ?.Invoke.
    /// </summary>
    public class WarpPartialSubScreenParameters : SubwindowScreenParameters
    {
        /// <summary>
        /// Get-only, so the view model is fixed once constructed.
        /// </summary>
        public WarpPartialScreenViewModel ViewModel { get; }

        public Action OnWarpedCallback;
        public Action OnShowRepairWorkshop;

        /// <summary>
        /// Nothing is null-checked here, and the two callback fields stay public, so callers can
        /// replace them later.
        /// </summary>
        public WarpPartialSubScreenParameters(WarpPartialScreenViewModel viewModel, Action partialWarpCallback, Action repairWorkshopCallback)
        {
            ViewModel = viewModel;
            OnWarpedCallback = partialWarpCallback;
            OnShowRepairWorkshop = repairWorkshopCallback;
        }
    }
}
