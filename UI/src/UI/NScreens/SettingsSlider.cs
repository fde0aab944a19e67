/*
 * Maps a discrete slider position to a value from a configured list of steps, with a SettingsItem
 * acting as its on/off switch. SetPower picks the step nearest a given power. Each frame, Update
 * redraws the formatted label and raises ValueChanged when the label text changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUATELOR.Widgets.Sliders;
using SA.Shared.Logic.Parameters;
using UI.Helpers;
using UnityEngine;

namespace UI.NScreens
{
    public class SettingsSlider : MonoBehaviour
    {
        [SerializeField]
        private NSliderWrapper _sliderWrapper;
        [SerializeField]
        private UILabel _powerLabel;
        [SerializeField]
        private SettingsItem _settingsItem;
        [SerializeField]
        private List<long> _stepValues;

        public event Action ValueChanged;

        public bool Enabled
        {
            get
            {
                return _settingsItem.Value;
            }
        }

        public long Value
        {
            get
            {
                // The slider position is used as a list index. OnEnable limits that position to
                // the range 0 to Count - 1.
                return _stepValues[_sliderWrapper.CurrentValue];
            }
        }

        public void SetPower(long power)
        {
            _settingsItem.Value = power > 0;
            // Picks the step nearest to power; Min throws on an empty list. For steps 100, 200,
            // 400 and power 300, the differences are 200, 100, 100, so the loop stops at index 1
            // (200), the first tie.
            long minDifference = _stepValues.Min(s => Math.Abs(power - s));
            for (var i = 0; i < _stepValues.Count; i++)
            {
                var step = _stepValues[i];
                if (Math.Abs(power - step) == minDifference)
                {
                    _sliderWrapper.CurrentValue = i;
                    break;
                }
            }
        }

        private void Update()
        {
            string currentLabel = _powerLabel.text;
            _powerLabel.text = CommonUIHelpers.PowerValueFormat(Value);
            // Changes are detected through the formatted text, so two steps that format alike
            // raise nothing. The first Update also fires if the label held other text.
            if (currentLabel != _powerLabel.text && ValueChanged != null)
                ValueChanged();
        }

        private void OnEnable()
        {
            _sliderWrapper.ConfigureSlider(0, _stepValues.Count - 1);
        }
    }
}
