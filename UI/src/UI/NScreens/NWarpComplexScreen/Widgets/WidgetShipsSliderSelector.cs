/*
 * Drives a 0 to 1 slider whose range is split at a starting value: the part below it maps to an
 * existing share and the part above it to an available share, and both are sent with the raw value
 * through OnValueChanged. Starting a drag moves the split point to where the drag began, and the
 * step buttons move it to the current value before nudging the slider by 0.01. Listeners are
 * hooked in OnEnable and unhooked in OnDisable, so a disabled selector ignores input.
 */
using System;
using QUATELOR.Localization;
using Core.Utilities.Extensions;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Buttons;
using SA.Shared.Logic.Utilities;
using UnityEngine;

namespace UI.NScreens.NWarpComplexScreen.Widgets
{
    public class WidgetShipsSliderSelector : MonoBehaviour
    {
        [SerializeField] NSlider _slider;
        [SerializeField] NLocalizedButton _buttonIncrease;
        [SerializeField] NLocalizedButton _buttonDecrease;
        [SerializeField] UILabel _labelValue;
        
        private const float Step = 0.01f;
        
        private float _existingCoeff;
        private float _availableCoeff;
        private float _startingValue;
        
        public event Action<float, float, float> OnValueChanged;
        public event Action<float> OnValueDragStarting;
        
        public void SetupSlider(float current)
        {
            _slider.value = 0;
            SetStartValue(0);
            UpdatePercentageValue();
        }
        
        private void OnEnable()
        {
            _buttonIncrease.onClick.AddIfNotPresent(OnButtonIncrease);
            _buttonDecrease.onClick.AddIfNotPresent(OnButtonDecrease);
            _slider.OnValueDragStarting += ValueDragStarting;
            _slider.OnValueChanged += ValueChanged;
        }

        private void OnDisable()
        {
            _buttonIncrease.onClick.RemoveIfPresent(OnButtonIncrease);
            _buttonDecrease.onClick.RemoveIfPresent(OnButtonDecrease);
            _slider.OnValueDragStarting -= ValueDragStarting;
            _slider.OnValueChanged -= ValueChanged;
        }

        private void UpdatePercentageValue()
        {
            // Reads the slider itself, not the value passed in; e.g. 0.456 shows 46%.
            _labelValue.text = Mathf.RoundToInt(_slider.value * 100f) + "%";
        }
        
        private void SetStartValue(float value)
        {
            _startingValue = value;
            SetValue(value);
        }

        private void SetValue(float value)
        {
            UpdatePercentageValue();
            
            // With a start of 0.4, a value of 0.7 gives existing 1 and available 0.5; a value of
            // 0.2 gives existing 0.5 and available 0.
            _existingCoeff = Mathf.InverseLerp(0, _startingValue, Mathf.Clamp(value, 0, _startingValue));
            _availableCoeff = Mathf.InverseLerp(_startingValue, 1, Mathf.Clamp(value, _startingValue, 1));
            
            OnValueChanged.SafeInvoke(value, _existingCoeff, _availableCoeff);
        }
        
        private void ValueDragStarting(float value)
        {
            // Listeners get the drag value before the split point moves to it.
            OnValueDragStarting.SafeInvoke(value);
            SetStartValue(value);
        }
        
        private void ValueChanged(float value)
        {
            SetValue(value);
        }

        private void OnButtonIncrease()
        {
            ChangeValue(Step);
        }
        
        private void OnButtonDecrease()
        {
            ChangeValue(-Step);
        }
        
        private void ChangeValue(float change)
        {
            // Button steps do nothing while no one listens to OnValueChanged.
            if (OnValueChanged == null)
            {
                return;
            }

            var value = _slider.value + change;
            value = Mathf.Clamp01(value);
            // The split is reset to the current value first, so a step counts only as change on
            // the available side; e.g. 0.5 stepped up makes start 0.5 and slider 0.51.
            SetStartValue(_slider.value);
            _slider.value = value;
        }
    }
}
