/*
 * Drives the current-repair subwindow. It sets up a timeline control bound to the repair, with a
 * speed-up action, and fills the unit list and the power and volume widgets from the view model.
 * It closes itself when the repair ends. Two sources can end it, the timeline control's completion
 * and the view model's OnRepairFinished, and both reach Back through RepairFinished. Subscribe and
 * Unsubscribe pair each handler, and the timeline control follows this view's initialize,
 * activate, deactivate and deinitialize steps.
 */
using Client.Base;
using Client.Monitors;
using Core;
using Core.Utilities.Extensions;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Screens;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using UI.Helpers;
using UI.NWidgets.V2;
using UnityEngine;

namespace UI.NSubScreens.NTwcCurrentRepairSubScreen
{
	public class CurrentRepairScreenView : ScreenViewBase<SSVModelCurrentRepair, SSParamsCurentRepair>
    {
        [SerializeField] private UIButton _closeButton;

        [SerializeField] private NWidgetUnitListCurrentRepair _unitListWidget;
        [SerializeField] private NWidgetPowerVolume _revivedPowerWidget;
        [SerializeField] private NWidgetPowerVolume _revivedVolumeWidget;
		[SerializeField] private TimelineControlsView _viewTimelineControls;

        protected override void OnInitialized()
        {
            _viewTimelineControls.Initialize();
        }

        protected override void OnActivated(bool instantly)
        {
            _viewTimelineControls.Activate(new TimelineControlsViewParams(ViewParams.UnitRepair, SpeedUpParams.Sufs.UnitRepair, SpeedUpRepair));

            _unitListWidget.Setup(ViewModel.UnitsRevived);
            _revivedPowerWidget.SetupPowerRecovered(ViewModel.RevivedPower);
            _revivedVolumeWidget.SetupVolume(ViewModel.RevivedVolume);
        }

        protected override void Subscribe()
        {
            _viewTimelineControls.OnTimelineCompleted += RepairFinished;
            ViewModel.OnRepairFinished += RepairFinished;

            // AddIfNotPresent keeps repeated subscriptions from attaching Back more than once.
            _closeButton.onClick.AddIfNotPresent(Back);
        }

        protected override void Unsubscribe()
        {
			_viewTimelineControls.OnTimelineCompleted -= RepairFinished;
            ViewModel.OnRepairFinished -= RepairFinished;

            _closeButton.onClick.RemoveIfPresent(Back);
        }

        protected override void OnDeactivated(bool instantly)
        {
			_viewTimelineControls.Deactivate();
        }

        protected override void OnDeinitialized()
        {
			_viewTimelineControls.Deinitialize();
        }

        private void SpeedUpRepair()
        {
			// Passed to the timeline control as its speed-up action; opens the speed-up screen for
			// this repair and its timeline.
			SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings.UnitRepair unitRepair = ViewParams.UnitRepair;
			
			ShowUIScreen.ShowSpeedUpScreen(unitRepair, unitRepair.Timeline);
        }

        private void RepairFinished()
        {
            Back();
        }
    }
}
