/*
 * Picks how many ships of one type to select and keeps a slider and a text box showing the same
 * count. SetShip has to run before SetupSlider, which returns early until a ship is known;
 * SetupSlider then sets the [_min, _max] range, places the slider and writes the count into the
 * text box. Slider changes arrive in SliderValueChanged, which rewrites the text and raises
 * OnValueChanged with the type id and count. Typed text goes the other way through
 * InputValueChanged, and _ignoreSliderEvents stops the two from feeding back into each other.
 * Volume, power, event points and resources are set from outside, and OnWantsToHide asks the owner
 * to close the panel.
 */
using System;
using QUATELOR.Localization;
using Core.Utilities.Extensions;
using QUATELOR;
using QUATELOR.Common.Helpers;
using QUATELOR.Localization;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Buttons;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Utilities;
using UI.Helpers;
using UI.NScreens.NFleetConstructionScreen.Views;
using UI.NSubScreens.NUnitInfoSubScreen;
using UI.NWidgets.V2;
using UnityEngine;
using UnityEngine.Serialization;
using EventType = SA.Shared.Logic.Parameters.EventType;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;

namespace UI.NScreens.NWarpComplexScreen.Widgets
{
    /// <summary>
    /// Selects a count for a single ship type, using a slider mapped to [_min, _max] together with
    /// a numeric text input that stays in sync with it.
    /// </summary>
    public class WidgetShipsSliderSelectorSingle : MonoBehaviour
    {
        [SerializeField] NSlider _slider;
        [SerializeField] NBaseButton _buttonIncrease;
        [SerializeField] NBaseButton _buttonDecrease;
        [SerializeField] UIButton _buttonHideSelector;
        [SerializeField] NBasicInput _inputValue;
        [SerializeField] NBasicInputLabel _inputValueLabel;
        [SerializeField] QUATELORLabelLocale _labelShipName;
        [SerializeField] NFleetShipView _shipRenderer;
        [SerializeField] NWidgetCommonResources _widgetResources;
        [SerializeField] NWidgetPowerVolume _widgetVolume;
        [SerializeField] NWidgetPowerVolume _widgetPower;
        [SerializeField] NWidgetPowerVolume _widgetEventPoints;
        [SerializeField] UIButton _buttonShipInfo;
        /// <summary>
        /// This is a fraction of the slider's 0 to 1 span, not a ship count. With min 0 and max
        /// 250, one press is 2.5 ships, and Value then rounds it.
        /// </summary>
        const float ButtonChangeValue = 0.01f;

        /// <summary>
        /// _min and _max are set only by SetupSlider, and both Value and CalculateSliderValue read
        /// them. Until then both are 0, so Value is 0.
        /// </summary>
        private int _min;
        private int _max;
        /// <summary>
        /// This is true only inside InputValueChanged, while the slider is being moved to match the
        /// typed text.
        /// </summary>
        private bool _ignoreSliderEvents;

        /// <summary>
        /// SetShip sets this to true, and Init and ButtonCloseClicked set it to false. ClosePanel
        /// checks it so that OnWantsToHide is raised only for an open panel.
        /// </summary>
        public bool isOpen { get; set; } = false;
        public string TypeId { get; private set; }
        /// <summary>
        /// For example, with min 0, max 250 and the slider at 0.5, the value is 125.
        /// </summary>
        private int Value => _min + (int) Mathf.Round((_max - _min) * _slider.value);
        private UnitInfo ShipUnitInfo { get; set; }
        private int MaxCount { get; set; }

        public event Action OnWantsToHide;
        /// <summary>
        /// Besides carrying the count, this event gates the +/- buttons, which do nothing while
        /// nothing is subscribed.
        /// </summary>
        public event Action<string, int> OnValueChanged;

        private void OnEnable()
        {
            _buttonIncrease.onClick.AddIfNotPresent(ButtonIncreaseClicked);
            _buttonDecrease.onClick.AddIfNotPresent(ButtonDecreaseClicked);
            _buttonHideSelector.onClick.AddIfNotPresent(ButtonCloseClicked);
            _buttonShipInfo.onClick.AddIfNotPresent(InfoButtonClicked);
            // Each handler added here is removed in OnDisable, so enabling and disabling in pairs
            // leaves one subscription for each.
            _slider.OnValueChanged += SliderValueChanged;
            _inputValue.onChange.AddIfNotPresent(InputValueChanged);
            _inputValue.onSubmit.AddIfNotPresent(InputValueSubmitted);
            _inputValue.OnDeselected.Subscribe(InputValueDeselected);
        }
        
        private void OnDisable()
        {
            _buttonIncrease.onClick.RemoveIfPresent(ButtonIncreaseClicked);
            _buttonDecrease.onClick.RemoveIfPresent(ButtonDecreaseClicked);
            _buttonHideSelector.onClick.RemoveIfPresent(ButtonCloseClicked);
            _buttonShipInfo.onClick.RemoveIfPresent(InfoButtonClicked);
            _slider.OnValueChanged -= SliderValueChanged;
            _inputValue.onChange.RemoveIfPresent(InputValueChanged);
            _inputValue.onSubmit.RemoveIfPresent(InputValueSubmitted);
            _inputValue.OnDeselected.Del(InputValueDeselected);
        }

        /// <summary>
        /// ShipUnitInfo is not cleared here. After an earlier SetShip, SetupSlider(0) also resets
        /// the range to 0..100. Before any ship, it returns early and only the explicit slider and
        /// text resets take effect.
        /// </summary>
        public void Init()
        {
            isOpen = false;
            
            SetupSlider(0);
            _slider.Set(0f, false);
            
            _inputValue.Set("0", false);
            _inputValueLabel.SetFormat(NFormatHelperEnums.ValueFormatLong.DivideWithCommas);
            
            _widgetVolume.SetupDoubleValue(0d);
            _widgetPower.SetupDoubleValue(0d);
            _widgetEventPoints.SetupLongValue(0L);
            ((NBasicInputLabel) _inputValue.label).SetFormat(NFormatHelperEnums.ValueFormatLong.Full);
        }

        public void SetupSlider(int current, int min = 0, int max = 100)
        {
            // Does nothing until SetShip has given the widget a ship.
            if (ShipUnitInfo == null)
            {
                return;
            }

            _min = min;
            _max = max;

            var delta = max - min;
            // One character more than the digits of the range width.
            _inputValue.characterLimit = delta.ToString().Length + 1;

            // The slider snaps to whole counts only when the range is 100 or less; wider ranges
            // slide freely.
            _slider.Steps = delta <= 100 ? delta : 0;
            // The slider is placed with its second argument false, and UpdateQuantity then writes
            // the text directly. For example, SetupSlider(50, 0, 200) gives a delta of 200, Steps
            // of 0, a slider value of 0.25 and the text "50".
            _slider.Set(CalculateSliderValue(current), false);
            UpdateQuantity();
        }

        /// <summary>
        /// For example, a current value of 30 with a range of 10..60 gives 20/50 = 0.4. Values
        /// outside the range clamp to 0 or 1.
        /// </summary>
        private float CalculateSliderValue(int current)
        {
            var delta = _max - _min;
            // When min equals max, this is 0/0 and gives NaN; Clamp01 then returns NaN.
            var value = Mathf.Clamp01((float) (current - _min) / delta);

            return value;
        }

        /// <summary>
        /// This clears the ship renderer before Refresh shows the new type. It does not touch the
        /// slider range, so SetupSlider is expected to follow.
        /// </summary>
        public void SetShip(UnitInfo shipUnitInfo, int maxCount)
        {
            isOpen = true;
            _shipRenderer.Clear();
            TypeId = shipUnitInfo.Id;
            ShipUnitInfo = shipUnitInfo;
            MaxCount = maxCount;
            Refresh();
        }
        
        /// <summary>
        /// The instantly flag chooses between jumping to the value and animating to it. The float
        /// is widened to double for the widget.
        /// </summary>
        public void UpdateVolume(float value, bool instantly)
        {
            if (instantly)
            {
                _widgetVolume.SetValue((double) value);
            }
            else
            {
                _widgetVolume.AnimateValue((double) value);
            }
        }
        
        public void UpdatePower(float value, bool instantly)
        {
            if (instantly)
            {
                _widgetPower.SetValue((double) value);
            }
            else
            {
                _widgetPower.AnimateValue((double) value);
            }
        }
        
        /// <summary>
        /// The event-points widget is shown only while the RepairCapsules event is available, and
        /// points are computed only in that case.
        /// </summary>
        public void UpdateEventPoints(Resources resourcesToBeSpent, bool instantly)
        {
            bool eventAvailable = EventsHelper.IsEventAvailable(EventType.RepairCapsules);
            _widgetEventPoints.gameObject.SetActive(eventAvailable);
            if (!eventAvailable)
                return;

            long repairPoints = EventsHelper.GetRepairEventPoints(resourcesToBeSpent);
            if (instantly)
            {
                _widgetEventPoints.SetValue(repairPoints);
            }
            else
            {
                _widgetEventPoints.AnimateValue(repairPoints);
            }
        }

        public void UpdateResources(Resources resources, bool instantly)
        {
            _widgetResources.UpdateResources(resources, instantly);
        }
        
        /// <summary>
        /// This reads TypeId, so SetShip must have run first. The name label gets a localization id
        /// built from the unit's params id.
        /// </summary>
        public void Refresh()
        {
            var shipParams = GameParams.Instance.GetUnitParams(TypeId);
            _labelShipName.Id = $"Unit_Name_{shipParams.Id}";
            _shipRenderer.ShowNext(TypeId, false);
        }
        
        /// <summary>
        /// This goes through the same path as the close button, so the same flag is cleared and the
        /// same event is raised.
        /// </summary>
        public void ClosePanel()
        {
            if (isOpen)
            {
                ButtonCloseClicked();
            }
        }

        private void UpdateQuantity()
        {
            // The flag stops the text from being rewritten while the user is typing, which would
            // otherwise move the caret and reformat the input.
            if (ShipUnitInfo == null || _ignoreSliderEvents)
            {
                return;
            }
            
            _inputValue.Set(Value.ToString(), false);
        }
        
        private void InputValueChanged()
        {
            if(_ignoreSliderEvents)
                return;
            
            // Clearing the box moves the slider to _min, because the entered value is clamped into
            // the range.
            var empty = string.IsNullOrEmpty(_inputValue.value);
            // int.Parse throws on text that is not a number or that overflows. Empty text counts
            // as 0.
            var enteredValue = empty ? 0 : int.Parse(_inputValue.value);
            var clampedValue = Mathf.Clamp(enteredValue, _min, _max);
            // The slider is moved while the flag is set, so the echo back into the text box is
            // suppressed.
            _ignoreSliderEvents = true;
            _slider.Set(CalculateSliderValue(clampedValue), true);
            _ignoreSliderEvents = false;
        }

        /// <summary>
        /// Submitting replaces the typed text with the clamped count. For example, typing 999 with
        /// a max of 250 puts the slider at 1, and on submit the box shows 250.
        /// </summary>
        private void InputValueSubmitted()
        {
            UpdateQuantity();
        }

        private void InputValueDeselected()
        {
            // Leaving the field puts back the clamped value the slider actually holds.
            _inputValue.Set(Value.ToString(), false);
        }

        private void SliderValueChanged(float value)
        {
            if (ShipUnitInfo == null)
            {
                return;
            }
            
            // Value is already a whole number, so this rounding leaves it unchanged.
            var roundedValue = Mathf.RoundToInt(Value);

            // During typing, _ignoreSliderEvents makes this call return early, but OnValueChanged
            // below is still raised with the new count.
            UpdateQuantity();
            OnValueChanged.NullCheckInvoke(TypeId, roundedValue);
        }

        private void ButtonIncreaseClicked()
        {
            if (OnValueChanged == null)
            {
                return;
            }
            // Moves the slider by 1% of the range, not by one ship.
            _slider.ChangeValue(ButtonChangeValue);
        }

        private void ButtonDecreaseClicked()
        {
            if (OnValueChanged == null)
            {
                return;
            }
            _slider.ChangeValue(-ButtonChangeValue);
        }
        /// <summary>
        /// isOpen is cleared before the event is raised, so a handler that calls ClosePanel does
        /// not raise OnWantsToHide a second time.
        /// </summary>
        private void ButtonCloseClicked()
        {
            isOpen = false;
            OnWantsToHide?.Invoke();
        }

        private void InfoButtonClicked()
        {
            // This opens the unit info screen with the parameters of the type currently shown.
            QUATELORSystem.Instance.ShowScreen(ScreenType.UnitInfo, new SSParamsUnitInfo(GameParams.Instance.GetUnitParams(TypeId)));
        }
    }
}
