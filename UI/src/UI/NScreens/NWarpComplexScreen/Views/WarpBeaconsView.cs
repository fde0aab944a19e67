/*
 * Owns the beacon scroller and the info panel, initializing and deinitializing both alongside
 * itself. A cell info request from the scroller builds the info params and switches to the info
 * composition. When the info panel wants to hide, the cell's circle rotations and a BackFromInfo
 * flag go into the scroller params before the list composition comes back. CanEnterInfo stays
 * false from the start of that hide until the hide animation finishes.
 */
using System;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.NAnimation;
using QUATELOR.Common.NAnimation.AnimationWidgets;
using UI.NScreens.NWarpComplexScreen.ViewModels;
using UI.NScreens.NWarpComplexScreen.WarpBeacons;
using UnityEngine;

namespace UI.NScreens.NWarpComplexScreen.Views
{
    /// <summary>
    /// Parent view that swaps between the beacon scroller and the info panel and forwards repair
    /// workshop requests from both.
    /// </summary>
    public sealed class WarpBeaconsView : ViewBase<WarpBeaconsViewModel, WarpBeaconsViewParams>
    {
        [SerializeField] private SoftTutorialPanelWidget _viewSoftTutorialPanelWidget;
        [SerializeField] private WarpComplexInfoView _viewWarpComplexInfo;
        [SerializeField] private WarpBeaconsScrollerView _viewWarpBeaconsScroller;
        [SerializeField] private GameObject _upgradeInfoWidget;

        /// <summary>
        /// Starts with an empty handler, so the direct invoke in OnShowRepairWorkshopRequested does
        /// not throw when nobody has subscribed.
        /// </summary>
        public event Action ShowRepairWorkshopRequested = () => { };

        public void BackFromSubScreen()
        {
            _viewWarpBeaconsScroller.BackFromSubscreen();
        }

        public void ResetScrollView()
        {
            _viewWarpBeaconsScroller.ResetScrollView();
        }

        protected override void OnInitialized()
        {
            _viewWarpBeaconsScroller.Initialize();
            _viewWarpComplexInfo.Initialize();
        }

        protected override void OnDeinitialized()
        {
            _viewWarpBeaconsScroller.Deinitialize();
            _viewWarpComplexInfo.Deinitialize();
        }

        protected override void OnActivated(bool instantly)
        {
            gameObject.SetActive(true);
            _viewSoftTutorialPanelWidget.Activate(ViewModel.SoftTutorialViewModel);

            // Entering info is re-enabled on every activation, since a hide that was interrupted
            // could leave it off.
            ViewModel.ViewParams.ViewModelParamsWarpBeaconsScroller.CanEnterInfo = true;
            _upgradeInfoWidget.SetActive(ViewModel.ShowUpgradeInfo);
        }

        /// <summary>
        /// Setup always starts on the list, which activates the scroller with its params and
        /// deactivates the info panel.
        /// </summary>
        protected override void OnSetup(bool immediateSetup)
        {
            SetViewComposition(ViewComposition.WarpBeaconsList);
        }

        protected override void OnDeactivated(bool instantly)
        {
            // Resets the units-moved-to-repair flag each time the view is left.
            ViewParams.UnitsMovedToRepair = false;

            // The scroller's own deactivation saves its primary and secondary positions and plays
            // the fade-out, so this view's game object is switched off right after it starts that
            // fade.
            _viewWarpComplexInfo.Deactivate();
            _viewSoftTutorialPanelWidget.Deactivate();
            _viewWarpBeaconsScroller.Deactivate();
            gameObject.SetActive(false);
        }

        protected override void Subscribe()
        {
            ViewModel.SoftTutorialViewModel.OnPassed += Passed;
            _viewWarpBeaconsScroller.OnInfoRequested += CellInfoRequested;
            _viewWarpComplexInfo.OnWantToHide += CellInfoViewWantToHide;
            _viewWarpBeaconsScroller.ShowRepairWorkshopRequested += OnShowRepairWorkshopRequested;

            // Content-hide-finished restores the secondary scroll position, and full-hide-finished
            // lets info be entered again.
            _viewWarpComplexInfo.OnContentHideAnimationFinished += ViewWarpComplexInfoHideContentFinished;
            _viewWarpComplexInfo.OnHideAnimationFinished += ViewWarpComplexInfoHideFinished;
            _viewWarpComplexInfo.ShowRepairWorkshopRequested += OnShowRepairWorkshopRequested;
        }

        protected override void Unsubscribe()
        {
            ViewModel.SoftTutorialViewModel.OnPassed -= Passed;
            _viewWarpComplexInfo.OnWantToHide -= CellInfoViewWantToHide;
            _viewWarpBeaconsScroller.OnInfoRequested -= CellInfoRequested;
            _viewWarpBeaconsScroller.ShowRepairWorkshopRequested -= OnShowRepairWorkshopRequested;

            _viewWarpComplexInfo.OnContentHideAnimationFinished -= ViewWarpComplexInfoHideContentFinished;
            _viewWarpComplexInfo.OnHideAnimationFinished -= ViewWarpComplexInfoHideFinished;
            _viewWarpComplexInfo.ShowRepairWorkshopRequested -= OnShowRepairWorkshopRequested;
        }

        private void Passed()
        {
            // Once the soft tutorial is passed, both scroller tables are rebuilt, keeping the
            // current scroll position.
            _viewWarpBeaconsScroller.RefreshScrollView(true);
        }

        private void ViewWarpComplexInfoHideContentFinished()
        {
            // Restores the secondary position that the scroller saved with 8f when it was
            // deactivated for the info panel.
            _viewWarpBeaconsScroller.ApplyRestoreScrollView();
        }

        /// <summary>
        /// The circle rotations are stored so the scroller can restore them on the returning cell
        /// and the animation continues seamlessly; entering info is blocked until the info hide
        /// finishes.
        /// </summary>
        private void CellInfoViewWantToHide(WarpBeaconCellContentView warpBeaconCellContent)
        {
            var modelParamsScroller = ViewModel.ViewParams.ViewModelParamsWarpBeaconsScroller;
            modelParamsScroller.CircleBlueRotation = warpBeaconCellContent.CircleBlue.rotation;
            modelParamsScroller.CirclePurpleRotation = warpBeaconCellContent.CirclePurple.rotation;
            modelParamsScroller.BackFromInfo = true;

            // Blocks info entry before the scroller is reactivated, so a tap during the info hide
            // is dropped by the scroller.
            ViewWarpComplexInfoHideStarted();
            SetViewComposition(ViewComposition.WarpBeaconsList);
        }

        private void CellInfoRequested(WarpBeaconCellContentViewModel viewModelBeacon,
            WarpBeaconCellContentView viewBeacon, Transform contentTransform)
        {
            // The info panel starts from the tapped cell's slot contents, world position,
            // transform and current circle rotations, so it can open from where the cell is.
            ViewModel.ViewParams.ViewModelParamsInfo = new WarpComplexInfoViewParams(viewModelBeacon.ViewParams.WarpSlotContents, contentTransform.position,contentTransform,  viewBeacon.CircleBlue.rotation, viewBeacon.CirclePurple.rotation);
            // Deactivating the scroller here hides the tapped cell and its content during the
            // fade-out and shows them again once it completes.
            SetViewComposition(ViewComposition.WarpBeaconInfo);
        }


        /// <summary>
        /// The scroller must be activated before the info panel follow target is read, since
        /// BackFromInfoCellContent is only set during that activation's carousel setup.
        /// </summary>
        private void SetViewComposition(ViewComposition viewComposition)
        {
            switch (viewComposition)
            {
                case ViewComposition.WarpBeaconInfo:
                    _viewWarpComplexInfo.Activate(ViewModel.ViewParams.ViewModelParamsInfo);
                    _viewWarpBeaconsScroller.Deactivate();
                    break;
                default:
                    _viewWarpBeaconsScroller.Activate(ViewModel.ViewParams.ViewModelParamsWarpBeaconsScroller);
                    // ViewModelParamsInfo is null until the first info request.
                    // BackFromInfoCellContent stays null when no filled slot matched the stored
                    // FlightId, and in that case the follow target is left unchanged.
                    if (ViewModel.ViewParams.ViewModelParamsInfo != null && _viewWarpBeaconsScroller.BackFromInfoCellContent != null)
                    {
                        ViewModel.ViewParams.ViewModelParamsInfo.FollowContentTransform = _viewWarpBeaconsScroller.BackFromInfoCellContent.ViewTransform;
                    }
                    _viewWarpComplexInfo.Deactivate();
                    break;
            }
        }

        private void ViewWarpComplexInfoHideStarted()
        {
            // While false, the scroller's OnCellInfoRequested returns before centering or locking
            // input.
            ViewModel.ViewParams.ViewModelParamsWarpBeaconsScroller.CanEnterInfo = false;
        }

        private void ViewWarpComplexInfoHideFinished()
        {
            ViewModel.ViewParams.ViewModelParamsWarpBeaconsScroller.CanEnterInfo = true;
        }

        private void OnShowRepairWorkshopRequested()
        {
            ShowRepairWorkshopRequested();
        }

        public enum ViewComposition
        {
            /// <summary>
            /// Only WarpBeaconInfo has its own branch in SetViewComposition, so Default behaves the
            /// same as WarpBeaconsList.
            /// </summary>
            Default,
            WarpBeaconsList,
            WarpBeaconInfo
        }
    }
}
