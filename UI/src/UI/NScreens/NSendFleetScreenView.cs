/*
 * Drives the send-fleet screen's widgets from its view model: on activation the units list,
 * presets list, header, speed item, prediction widget and visual controller are set up from the
 * model, and view-model events for selection, speed, presets, fleet changes, a sent flight, all
 * units destroyed and reset update them. The screen switches between fleet-settings and
 * unit-details modes, with the shown unit kept both in ViewParams.DetailsUnitId and in the details
 * widget. A selected preset sets per-unit limits on the list, and editing details or selecting all
 * units clears it. Widget events are hooked once in Start, while view-model handlers are added in
 * Subscribe and removed in Unsubscribe.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UI.Helpers;
using Client.Helpers;
using Core.Utilities.Extensions;
using DG.Tweening;
using UI.NScreens;
using UnityEngine;
using QUATELOR.Widgets.Buttons;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Screens;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;
using UI.NScreens.NLocalMapScreen;
using QUATELOR.Widgets;
using QUATELOR;

namespace UI.NScreens
{
    public class NSendFleetScreenView : ScreenViewBase<NSendFleetScreenViewModel, NFleetSendScreen.NSendFleetScreenParameters>, NFleetSendScreen.ISendFleetScreen
    {
        [SerializeField] private NFleetSendScreen.NSendFleetHeaderInfoItem _headerInfoItem;
        [SerializeField] private SendFleetPredictionWidget _predictionWidget;
        [SerializeField] private NFleetSendScreen.NSendFleetSpeedItem _speedItem;
        [SerializeField] private UnitPresetList _presetsList;
        [SerializeField] private SendFleetUnitsList _unitsList;
        [SerializeField] private SendFleetUnitDetailsWidget _unitDetailsWidget;
        [SerializeField] private NValueButton _sendBtn;
        [SerializeField] private SendFleetScreenVisualController _visualController;
        [SerializeField] private List<UIButton> _presetsButtons;
        [SerializeField] private List<UIRect> _initAnchors;
        /// <summary>
        /// Looked up on every activation among children, inactive ones included.
        /// </summary>
        private EnemyFleetWidget _enemyFleetWidget;

        /// <summary>
        /// List items are redrawn to show the new counts, and the preset is dropped because the
        /// selection no longer matches it.
        /// </summary>
        public void SetSliderToMax()
        {
            ViewModel.SelectAllUnits();
            _unitsList.RefreshItems();
            DeselectPresets();
        }

        public void Close()
        {
            Back();
        }

        #region Callbacks

        protected override void Subscribe()
        {
            base.Subscribe();

            ViewModel.FlightPerformedEvent += OnFlightPerformed;
            ViewModel.UserFleetChanged += InvalidateSelection;
            ViewModel.AllUnitsDestroyed += OnAllUnitsDestroyed;
            ViewModel.PresetSelected += OnPresetSelected;
            // Speed and selection changes share RefreshFleetParams, which updates the send
            // button's time label and enabled state.
            ViewModel.SpeedChanged += RefreshFleetParams;
            ViewModel.ResetScreen += OnResetScreen;

            ViewModel.SelectionChanged += RefreshFleetParams;

            _sendBtn.onClick.AddIfNotPresent(OnSendBtnPressed);
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();

            ViewModel.FlightPerformedEvent -= OnFlightPerformed;
            ViewModel.UserFleetChanged -= InvalidateSelection;
            ViewModel.AllUnitsDestroyed -= OnAllUnitsDestroyed;
            ViewModel.PresetSelected -= OnPresetSelected;
            ViewModel.SpeedChanged -= RefreshFleetParams;
            ViewModel.ResetScreen -= OnResetScreen;

            ViewModel.SelectionChanged -= RefreshFleetParams;

            _sendBtn.onClick.RemoveIfPresent(OnSendBtnPressed);
        }

        protected override void OnActivated(bool instantly)
        {
            base.OnActivated(instantly);
            // Replaces the header's back action so its back button leaves this screen through
            // Back.
            QUATELORSystem.Instance.HeaderWidget.BackDelegate = new EventDelegate(Close);

            _initAnchors.ForEach(rect => rect.ResetAndUpdateAnchors());
            _unitsList.Setup(ViewModel.Model);
            _presetsList.Setup(ViewModel.Model);
            _headerInfoItem.Activate(ViewModel.Model);
            _speedItem.Activate(ViewModel.Model);

            // For a rally both the enemy fleet and prediction widgets are hidden, and the
            // prediction widget is activated only when not a rally, receiving this view as its
            // screen interface.
            _enemyFleetWidget = GetComponentInChildren<EnemyFleetWidget>(true);
            _enemyFleetWidget.gameObject.SetActive(!ViewModel.IsRally);

            _predictionWidget.gameObject.SetActive(!ViewModel.IsRally);
            if(!ViewModel.IsRally)
                _predictionWidget.Activate(this, ViewModel.Model);

            // Sets the send button's state up front, before any selection or speed event arrives.
            RefreshFleetParams();

            // Opens straight into details for ViewParams.DetailsUnitId; unlike ShowUnitDetails,
            // this path skips the prediction widget for rallies and applies no preset count.
            if (ViewModel.ShowDetailsOnOpen)
            {
                _visualController.Setup(ViewParams.GalaxyEntity, SendFleetScreenMode.UnitDetails);
                _unitDetailsWidget.Activate(ViewParams.DetailsUnitId, ViewModel.Model);
                _unitsList.SelectItem(ViewParams.DetailsUnitId, true);

                if(!ViewModel.IsRally)
                    _predictionWidget.SetSelectedUnit(ViewModel.Model.GetUnitParams(ViewParams.DetailsUnitId));
            }
            else
            {
                _visualController.Setup(ViewParams.GalaxyEntity, SendFleetScreenMode.FleetSettings);
            }
            _sendBtn.Setup(ViewModel.SendButtonLocaleKey);
        }

        protected override void OnDeactivated(bool instantly)
        {
            base.OnDeactivated(instantly);

            _headerInfoItem.Deactivate();
            _speedItem.Deactivate();
            _predictionWidget.Deactivate();
            _unitDetailsWidget.Deactivate();
            _unitsList.Deactivate();
        }

        /// <summary>
        /// Selection goes through the view model; the widgets are updated in OnPresetSelected on
        /// its PresetSelected event.
        /// </summary>
        private void OnPresetSlotClicked(PresetSlot slot)
        {
            ViewModel.SelectSlot(slot);
        }

        /// <summary>
        /// Acts only in unit-details mode and only when the slot contains the shown unit: details
        /// are shown again without re-centering the list, then the slot's count for that unit is
        /// applied.
        /// </summary>
        private void SetPresetDetails(PresetSlot slot)
        {
            if(_visualController.CurrentMode != SendFleetScreenMode.UnitDetails)
                return;

            var selectedUnitPreset = slot.Units.FirstOrDefault(u => u.Id == _unitDetailsWidget.CurrentUnitId);
            if(selectedUnitPreset == null || selectedUnitPreset.Id != _unitDetailsWidget.CurrentUnitId)
                return;

            var shipItem = _unitsList.GetShipItem(selectedUnitPreset.Id);
            if (shipItem != null)
            {
                ShowUnitDetails(shipItem.Params.Id, false);
                _unitDetailsWidget.SetPresetUnitCount((int) selectedUnitPreset.Count);
            }
        }

        /// <summary>
        /// Order matters: the preset must be marked selected before SetPresetDetails, because
        /// ShowUnitDetails reads _presetsList.SelectedSlot through SetDetailsPresetCount.
        /// </summary>
        private void OnPresetSelected(PresetSlot slot, List<UnitInfo> selection)
        {
            _unitsList.RefreshItems();
            _unitsList.SetPresetLimits(slot.Units);
            _presetsList.SelectPreset(slot);

            SetPresetDetails(slot);
        }

        /// <summary>
        /// Clicking the unit already shown in details closes them; any other unit opens its details
        /// and centers the list on it.
        /// </summary>
        private void OnShipItemClicked(NFleetSendScreen.NSendFleetScreenShipItem shipItem)
        {
            if (_visualController.CurrentMode == SendFleetScreenMode.UnitDetails &&
                shipItem.Params.Id == _unitDetailsWidget.CurrentUnitId)
            {
                OnDetailsClosed(shipItem.Params);
                return;
            }

            ShowUnitDetails(shipItem.Params.Id, true);
        }

        private void ShowUnitDetails(string unitId, bool centerOnItem)
        {
            // OnDetailsClosed clears this back to null.
            ViewParams.DetailsUnitId = unitId;

            _visualController.SetMode(SendFleetScreenMode.UnitDetails, false);
            _unitDetailsWidget.Activate(unitId, ViewModel.Model);
            _unitsList.SelectItem(unitId, centerOnItem);
            _predictionWidget.SetSelectedUnit(ViewModel.Model.GetUnitParams(unitId));
            SetDetailsPresetCount();
        }

        /// <summary>
        /// Editing a unit's count makes the selection differ from any preset, so the preset is
        /// dropped after the unit's list item is refreshed.
        /// </summary>
        private void OnDetailsValuesChanged(string unitId)
        {
            _unitsList.RefreshUnit(unitId);
            DeselectPresets();
        }

        /// <summary>
        /// Undoes ShowUnitDetails: clears the stored unit, list selection and prediction target,
        /// and returns to fleet settings; the preset selection is kept.
        /// </summary>
        private void OnDetailsClosed(UnitParams unitParams)
        {
            ViewParams.DetailsUnitId = null;

            _unitsList.DeselectAll();

            _predictionWidget.SetSelectedUnit(null);
            _visualController.SetMode(SendFleetScreenMode.FleetSettings, false);
        }

        /// <summary>
        /// Applies the selected preset's count for the shown unit; with no unit shown, no preset
        /// selected or the unit missing from the preset, the previous count stays.
        /// </summary>
        private void SetDetailsPresetCount()
        {
            var unitId = _unitDetailsWidget.CurrentUnitId;
            if(unitId == null || _presetsList.SelectedSlot == null)
                return;

            var selectedUnitPreset = _presetsList.SelectedSlot.Units.FirstOrDefault(u => u.Id == unitId);
            if(selectedUnitPreset != null)
                _unitDetailsWidget.SetPresetUnitCount((int) selectedUnitPreset.Count);
        }

        /// <summary>
        /// Clears preset state in three places: the list highlight, the per-unit limits (null) and
        /// the details count (0).
        /// </summary>
        private void DeselectPresets()
        {
            _presetsList.DeselectAll();
            _unitsList.SetPresetLimits(null);
            _unitDetailsWidget.SetPresetUnitCount(0);
        }

        private void RefreshFleetParams()
        {
            _sendBtn.ValueLabel.text = ViewModel.FlightTimeText;
            // Sending is disabled while the view model reports the selected fleet volume out of
            // range.
            _sendBtn.isEnabled = ViewModel.FleetVolumeInRange;
        }

        /// <summary>
        /// Handles a fleet change by rebuilding the list, clearing presets and the prediction
        /// target, and forcing fleet-settings mode, which closes any open details.
        /// </summary>
        private void InvalidateSelection()
        {
            _unitsList.RefreshList();

            _presetsList.DeselectAll();
            _predictionWidget.SetSelectedUnit(null);
            _visualController.Setup(ViewParams.GalaxyEntity, SendFleetScreenMode.FleetSettings);

            StandaloneWidgetHelper.HideTooltip();
        }

        private void OnSendBtnPressed()
        {
            // Prediction data is read at press time and passed with the send request.
            ViewModel.SendFlight(_predictionWidget.GetPredictionData());
        }

        private void OnAllUnitsDestroyed()
        {
            // Like OnFlightPerformed, this goes to the main screen instead of calling Back.
            FlightHelper.ShowAllUnitsDestroyedDialog();
            QUATELORSystem.Instance.BackToMainScreen();
        }

        private void OnPresetsButtonClick()
        {
            _visualController.SwitchPresets();
        }

        private void OnFlightPerformed()
        {
            QUATELORSystem.Instance.BackToMainScreen();
        }

        private void OnResetScreen()
        {
            // Deactivates and reactivates the view, passing null rather than new parameters.
            Deactivate(false);
            Activate(null, instantly: false);
        }

        #endregion


        #region Unity

        /// <summary>
        /// These widget events are hooked once here and are not removed in Unsubscribe, so they
        /// stay attached across activations.
        /// </summary>
        private void Start()
        {
            _unitsList.UnitItemClicked += OnShipItemClicked;

            _unitDetailsWidget.OnValuesChanged += OnDetailsValuesChanged;
            _unitDetailsWidget.OnClosed += OnDetailsClosed;

            _presetsList.SlotClicked += OnPresetSlotClicked;
            // Saving a preset or removing the selected one both clear preset selection.
            _presetsList.PresetSaved += DeselectPresets;
            _presetsList.SelectedPresetRemoved += DeselectPresets;

            // Every presets button toggles the presets panel through the visual controller.
            _presetsButtons.ForEach(b => b.onClick.AddIfNotPresent(OnPresetsButtonClick));
        }

        #endregion
    }
}
