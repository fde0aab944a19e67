/*
 * Drives a panel for choosing how many units of one type to move between orbit and the bunker.
 * ShowPanel stores the unit and direction, refreshes every widget, plays the entry animations and
 * subscribes the slider. The slider holds a percent of the unit's MaxCount, and
 * OnSliderValueChanged turns it into SelectedCount, then refreshes the count label, the volume and
 * power widgets and the send button. The input field works the other way, turning a typed count
 * back into a percent. HidePanel undoes ShowPanel: it unsubscribes the slider, restores the other
 * panels and clears IsShown.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using QUATELOR;
using QUATELOR.Common;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.Helpers;
using QUATELOR.Localization;
using QUATELOR.Screens;
using QUATELOR.Widgets.Buttons;
using QUATELOR.Widgets.Sliders;
using SA.Shared.Logic.Modules.UserLogic.Bonuses;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using static SA.Shared.Logic.Modules.UserLogic.Flights.Fleet;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Utilities;
using UI.NScreens.NFleetConstructionScreen.Views;
using UI.NScreens.NHyperBunker.ViewModels;
using UI.NSubScreens.NUnitInfoSubScreen;
using UI.NWidgets.V2;
using UnityEngine;
using static VSM_BunkerScreen;
using Core;
using Core.ErrorHandling;
using Core.Utilities;
using Core.Utilities.Extensions;


namespace UI.NScreens.NHyperBunker.Views
{
    public class UnitsSelectionPanelView : ViewBase<UnitsSelectionPanelViewModel>
    {
        #region SerializeFields

        [SerializeField] private NWidgetPowerVolumeSlashed _widgetFleetsVolumeSlashed;
        [SerializeField] private NWidgetPowerVolume _widgetFleetsVolume;
        [SerializeField] private NWidgetPowerVolume _widgetFleetsPower;

        [SerializeField] private QUATELORLabelLocale _labelShipName;
        [SerializeField] private UIButton       _buttonClose;

        [SerializeField] private NFleetShipView     _shipRenderer;
        [SerializeField] private NSliderWrapper     _slider;
        [SerializeField] private NLocalizedButton   _buttonIncrease;
        [SerializeField] private NLocalizedButton   _buttonDecrease;
        [SerializeField] private UILabel            _labelValue;
        [SerializeField] private UIInput            _labelInput;
        
        [SerializeField] private UIButton _buttonShipInfo;

        [SerializeField] private NWidgetBlueButton _buttonSendUnits;

        [SerializeField] private ViewStateControllerBunkerScreen _animationController;

        #endregion

        /// <summary>
        /// Unit being edited; SelectedCount is stored on this object and passed with it to
        /// SendPartial.
        /// </summary>
        private UnitSharedData _unit;
        /// <summary>
        /// True when moving from orbit into the bunker, false for bunker to orbit; picks the
        /// visible volume widget, the button label, the layout state and whether bunker space
        /// limits the send button.
        /// </summary>
        private bool _toBunker;
        /// <summary>
        /// Set by ShowPanel and cleared by the first UpdateVolumeAndPower after it, so freshly
        /// shown values are set directly instead of animated.
        /// </summary>
        private bool _skipAnimation = false;
        /// <summary>
        /// Last slider value handled by OnSliderValueChanged; -1 is stored on hide and reopen so it
        /// cannot match a slider value in the 1 to 100 range that SetupSlider configures, and the
        /// next call recomputes.
        /// </summary>
        private int _lastValule = 0;

        public bool IsShown { get; private set; }


        /// <summary>
        /// Raised by HidePanel after the bottom panels are restored and the slider unsubscribed,
        /// whether the panel closed by the close button, a send or deactivation.
        /// </summary>
        public event Action OnButtonHideEvent;
        /// <summary>
        /// Raised only when ShowPanel switches direction on a panel that is already shown.
        /// </summary>
        public event Action OnFleetsTypeChangedEvent;


        public void ShowPanel(UnitSharedData unit, bool toBunker = true)
        {
            // Makes the volume and power widgets jump to the new unit's values during the
            // UpdateWidget call below.
            _skipAnimation = true;
            // Replays the hide and show animations and resets _lastValule so the new unit is
            // recalculated.
            if (IsShown)
                ReopenPanel();

            // Compared before _toBunker is overwritten below.
            if (_toBunker != toBunker && IsShown)
                OnFleetsTypeChangedEvent.SafeInvoke();

            _toBunker = toBunker;
            _unit = unit;

            UpdateWidget();

            // Copies the formatted count into the input field without its comma separators, so the
            // input handler parses it back to the same count.
            _labelInput.value = _labelValue.text.Replace(",", "");

            // Only the first show plays the entry animations and subscribes the slider; a reopen
            // skips this, so OnSliderValueChanged stays subscribed once.
            if (!IsShown)
            {
                _animationController.SwitchIntoState(
                    Managers.VSM_Bunker_UnitsSelectionPanel_Manager.ToString(),
                    VSM_Bunker_UnitsSelectionPanel_Manager.State_UnitsSelectionPanel_Shown.ToString(),
                    0.3f,
                    Ease.InOutSine,
                    false
                );
                
                // Duration 0 collapses the unit scroller at once while the panel slides in over
                // 0.3 seconds.
                _animationController.SwitchIntoState(
                    Managers.VSM_BunkerScreen_UnitSelectionScroller_Manager.ToString(),
                    VSM_BunkerScreen_UnitSelectionScroller_Manager.State_Scroller_Collapsed.ToString(),
                    0f,
                    Ease.Flash,
                    false
                );

                _animationController.SwitchIntoState(
                    Managers.VSM_BunkerScreen_BottomPanelsManager.ToString(),
                    VSM_BunkerScreen_BottomPanelsManager.State_HideAll.ToString(),
                    0.3f,
                    Ease.InOutSine,
                    false
                );
                
                _slider.OnChange += OnSliderValueChanged;
            }

            IsShown = true;
        }


        /// <summary>
        /// Hides the panel and re-expands the scroller without clearing IsShown or the slider
        /// subscription; HidePanel does those. forciblyReset runs the hide animations even when the
        /// panel is not marked shown.
        /// </summary>
        public void ResetPanel(bool forciblyReset = false)
        {
            if (!IsShown && !forciblyReset)
                return;

            _animationController.SwitchIntoState(
                Managers.VSM_Bunker_UnitsSelectionPanel_Manager.ToString(),
                VSM_Bunker_UnitsSelectionPanel_Manager.State_UnitsSelectionPanel_Hidden.ToString(),
                0.3f,
                Ease.InOutSine,
                false
            );

            _animationController.SwitchIntoState(
                Managers.VSM_BunkerScreen_UnitSelectionScroller_Manager.ToString(),
                VSM_BunkerScreen_UnitSelectionScroller_Manager.State_Scroller_Expanded.ToString(),
                0f,
                Ease.Flash,
                false
            );
        }


        #region UnityListeners

        public void OnButtonHidePressed()
        {
            // Cancelling clears the choice on the unit data before hiding.
            _unit.SelectedCount = 0;
            HidePanel();
        }
        #endregion

        #region overrides

        protected override void OnInitialized()
        {
            _labelInput.selectAllTextOnFocus = true;
        }
        #endregion

        protected override void OnActivated(bool instantly)
        {
            // AddIfNotPresent keeps repeated activations from attaching a handler twice.
            _buttonShipInfo.onClick.AddIfNotPresent(ButtonInfoPressed);
            _buttonClose.onClick.AddIfNotPresent(OnButtonHidePressed);
            _buttonIncrease.onClick.AddIfNotPresent(ButtonIncreasePressed);
            _buttonDecrease.onClick.AddIfNotPresent(ButtonDecreasePressed);
            _buttonSendUnits.Button.onClick.AddIfNotPresent(ButtonSendUnitsPressed);
            // Both submit and every edit run OnInputChange, so the slider follows the field as the
            // player types.
            _labelInput.onSubmit.AddIfNotPresent(OnInputChange);
            _labelInput.onChange.AddIfNotPresent(OnInputChange);
        }

        protected override void OnDeactivated(bool instantly)
        {
            // Hides first so the slider handler is removed and OnButtonHideEvent raised before the
            // listeners go.
            if (IsShown)
                HidePanel();

            _buttonShipInfo.onClick.RemoveIfPresent(ButtonInfoPressed);
            _buttonClose.onClick.RemoveIfPresent(OnButtonHidePressed);
            _buttonIncrease.onClick.RemoveIfPresent(ButtonIncreasePressed);
            _buttonDecrease.onClick.RemoveIfPresent(ButtonDecreasePressed);
            _buttonSendUnits.Button.onClick.RemoveIfPresent(ButtonSendUnitsPressed);
            _labelInput.onSubmit.RemoveIfPresent(OnInputChange);
            _labelInput.onChange.RemoveIfPresent(OnInputChange);
        }

        /// <summary>
        /// Callers here pass only the current value, giving a 1 to 100 range; Steps is set to
        /// MaxCount + 1, e.g. 11 for MaxCount 10.
        /// </summary>
        private void SetupSlider(int current, int min = 1, int max = 100)
        {
            if (_unit.IsEmpty)
                return;
            
            _slider.ConfigureSlider(min, max, current);
            _slider.Steps = _unit.MaxCount + 1;
        }

        private void UpdateWidget()
        {
            _widgetFleetsVolumeSlashed.gameObject.SetActive(_toBunker);
            _widgetFleetsVolume.gameObject.SetActive(!_toBunker);

            // Toward the bunker the slider starts at the view model's GetMaxUnitsCountToMove
            // result; toward orbit it starts at 100.
            SetupSlider(_toBunker ? ViewModel.GetMaxUnitsCountToMove(_unit) : 100);

            // Called directly rather than waiting for a slider event, so SelectedCount is set
            // before the updates below read it.
            OnSliderValueChanged(_toBunker ? ViewModel.GetMaxUnitsCountToMove(_unit) : 100);

            UpdateQuantity();
            UpdateUnit();
            UpdateButtonSend();
            UpdatePanel();
        }

        private void OnInputChange()
        {
            if (_unit.IsEmpty)
                return;

            // A failed parse leaves 0, e.g. for an empty field, which moves the slider to 0.
            int.TryParse(_labelInput.value, out int currentInput);

            // Typed counts above MaxCount are clamped and written back so the field shows the
            // count actually used.
            if (currentInput > _unit.MaxCount)
            {
                currentInput = _unit.MaxCount;
                _labelInput.value = currentInput.ToString();
            }

            // Converts a typed count to the nearest percent, e.g. 98 of MaxCount 99 gives 99.
            _slider.CurrentValue = (int) Math.Round(currentInput * 100.0 / _unit.MaxCount);
        }     

        private void UpdateQuantity()
        {
            if (_unit.IsEmpty)
                return;

            // Same rounding as OnSliderValueChanged, so the label matches SelectedCount: slider 30
            // with MaxCount 200 gives 60.
            double absoluteCount = Math.Round(_slider.CurrentValue * _unit.MaxCount * 0.01f);
            string valueText = ValueFormatHelper.ApplyFormatDouble(absoluteCount, NFormatHelperEnums.ValueFormatDouble.DivideWithCommas);
            _labelValue.text = valueText;
        }

        private void UpdateUnit()
        {
            if (_unit.IsEmpty)
                return;

            // Cleared first so only the current unit's ship is displayed.
            _shipRenderer.Clear(false);

            UnitParams unitParams = GameParams.Instance.GetUnitParams(_unit.Unit.Id);
            // The name label gets its localization key from the unit's params id.
            _labelShipName.Id = "Unit_Name_" + unitParams.Id;

            _shipRenderer.ShowNext(_unit.Unit.Id, false, false, UIBasicSprite.Flip.Nothing);
        }

        private void UpdateVolumeAndPower()
        {
            if (_unit.IsEmpty)
                return;

            // Power comes from a one-entry fleet of this unit at the selected count, with the
            // player's bonuses applied.
            Unit unit = new Unit(GameParams.Instance.GetUnitParams(_unit.Unit.Id), (int) _unit.SelectedCount);
            var unitsFleet = new List<Unit> { unit };
            long fleetOrbitPower = FleetPower.CalculateBattlePower(unitsFleet, GameClient.Instance.User.Bonuses);

            // Volume is the per-unit Units param times the count, e.g. 5 × 60 = 300.
            var volume = _unit.Unit.Params.Units * _unit.SelectedCount;

            // Consumed once after ShowPanel; later changes animate.
            if (_skipAnimation)
            {
                _skipAnimation = false;

                if (_toBunker)
                {
                    // Toward the bunker the slashed widget shows the volume against the bunker
                    // space left.
                    _widgetFleetsVolumeSlashed.SetupDoubleValues(volume, ViewModel.BunkerVolumeLeft);
                }
                else
                {
                    _widgetFleetsVolume.SetupDoubleValue(volume);
                }

                _widgetFleetsPower.SetupLongValue(fleetOrbitPower);
            }
            else
            {
                if (_toBunker)
                {
                    _widgetFleetsVolumeSlashed.AnimateValue(volume);
                }
                else
                {
                    _widgetFleetsVolume.AnimateValue(volume);
                }

                _widgetFleetsPower.AnimateValue(fleetOrbitPower);
            }
        }

        private void UpdateButtonSend()
        {
            // Label key follows the direction.
            _buttonSendUnits.Button.Setup(_toBunker ? "bunker_orbit_to_bunker" : "bunker_bunker_to_orbit");

            if (_toBunker)
            {
                double volumeToSend = _unit.Unit.Params.Units * _unit.SelectedCount;
                // Toward the bunker sending needs a nonzero count whose volume fits, e.g. 300
                // against 250 left disables the button.
                if (volumeToSend > ViewModel.BunkerVolumeLeft || _unit.SelectedCount.Equals(0))
                {
                    _buttonSendUnits.Disable();
                }
                else
                {
                    _buttonSendUnits.Enable();

                }
            }
            else
            {
                // Toward orbit the button stays enabled; a zero count is caught when pressed.
                _buttonSendUnits.Enable();
            }
        }

        private void UpdatePanel()
        {
            _animationController.SwitchIntoState(
                Managers.VSM_Bunker_UnitsSelectionPanelInternal_Manager.ToString(),
                _toBunker
                    ? VSM_Bunker_UnitsSelectionPanelInternal_Manager.State_UnitsSelection_ToBunker.ToString()
                    : VSM_Bunker_UnitsSelectionPanelInternal_Manager.State_UnitsSelection_ToOrbit.ToString(),
                0.3f,
                Ease.InOutSine,
                false
            );
        }

        private void OnSliderValueChanged(int value)
        {
            // Skips recomputation when the slider already holds the last handled value.
            if (_lastValule == _slider.CurrentValue)
                return;

            // Percent to count: slider 30 with MaxCount 200 gives round(60) = 60.
            _unit.SelectedCount = Math.Round(_slider.CurrentValue * _unit.MaxCount * 0.01f);

            UpdateQuantity();
            UpdateVolumeAndPower();
            UpdateButtonSend();

            _lastValule = value;
        }

        private void ButtonIncreasePressed()
        {
            // Only the slider value changes here; the count and widgets follow through
            // OnSliderValueChanged, which is subscribed to the slider's OnChange while the panel
            // is shown.
            _slider.CurrentValue += _slider.StepInPecents;
        }

        private void ButtonDecreasePressed()
        {
            _slider.CurrentValue -= _slider.StepInPecents;
        }

        private void ButtonInfoPressed()
        {
            var screenParameters = new SSParamsUnitInfo(GameParams.Instance.GetUnitParams(_unit.Unit.Id));

            QUATELORSystem.Instance.ShowScreen(ScreenType.UnitInfo, screenParameters);
        }

        private void ButtonSendUnitsPressed()
        {
            // The count is a double and is truncated for the empty check; instead of sending, a
            // popup asks the player to choose units.
            if ((int) _unit.SelectedCount == 0)
            {
                MainApplication.Instance.UIPopupSystem.CreateBlueInfoPopup(NLocaleSystem.GetString("bunker_choose_units"));
                return;
            }

            ViewModel.SendPartial(_unit, _toBunker);

            HidePanel();
        }

        private void ReopenPanel()
        {
            // Forces the next OnSliderValueChanged to recompute.
            _lastValule = -1;

            // Hide then show on the same manager plays the panel out and back in.
            _animationController.SwitchIntoState(
                Managers.VSM_Bunker_UnitsSelectionPanel_Manager.ToString(),
                VSM_Bunker_UnitsSelectionPanel_Manager.State_UnitsSelectionPanel_Hidden.ToString(),
                0.3f,
                Ease.InOutSine,
                false
            );

            _animationController.SwitchIntoState(
                Managers.VSM_Bunker_UnitsSelectionPanel_Manager.ToString(),
                VSM_Bunker_UnitsSelectionPanel_Manager.State_UnitsSelectionPanel_Shown.ToString(),
                0.3f,
                Ease.InOutSine,
                false
            );
        }

        private void HidePanel()
        {
            // Restores the fleet bottom panels that ShowPanel hid.
            _animationController.SwitchIntoState(
                Managers.VSM_BunkerScreen_BottomPanelsManager.ToString(),
                VSM_BunkerScreen_BottomPanelsManager.State_ShowFleets.ToString(),
                0.3f,
                Ease.InOutSine,
                false
            );

            // Pairs with the subscription made on first show.
            _slider.OnChange -= OnSliderValueChanged;

            OnButtonHideEvent.SafeInvoke();
            // Runs while IsShown is still true, since ResetPanel returns early otherwise.
            ResetPanel();
            IsShown = false;

            _lastValule = -1;
        }

    }
}
