/*
 * Lets the player pick a share of a set of units with a percentage slider, plus and minus buttons,
 * and a text input, and turns that share into per-type unit counts. Setup copies the available
 * units into SelectedUnits and into two baseline arrays of selected and unselected counts, all in
 * the order of the available list. It then starts the slider at the selected fraction. When the
 * slider reports new coefficients, each type's count is rebuilt from the baselines, and
 * OnSelectionChanged fires only if a count changed. Starting a drag copies the current counts into
 * the baselines, so the next drag scales from there.
 */
using Core.Utilities.Extensions;
using QUATELOR.Widgets.Buttons;
using SA.Shared.Logic.Storable.UserLogic;
using QUATELOR.Localization;
using QUATELOR.Widgets;
using UI.NScreens.ShipyardScreen.Tooltips;
using UnityEngine;
using Assets.Scripts.UI.Helpers;
using Core.Utilities.GameObject;
using SA.Shared.Logic.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace UI.NWidgets
{
    public class NUnitsSelectionWidget : MonoBehaviour
    {
        /// <summary>
        /// Only UnitCount exists; Setup throws for any other value.
        /// </summary>
        public enum PercentCriteria
        {
            UnitCount,
        }

        public event Action<List<UnitInfo>> OnSelectionChanged;

        [SerializeField]
        private NUnitSlider _slider;
        [SerializeField]
        private NBaseButton _buttonIncrease;
        [SerializeField]
        private NBaseButton _buttonDecrease;
        [SerializeField]
        private UILabel _labelValue;
        [SerializeField]
        private NBasicInput _inputValue;
        [SerializeField]
        private UIEventTrigger _showTooltipButton;
        [SerializeField]
        private GameObject _tooltipTarget;
        [SerializeField]
        private GameObject _tooltipPrefab;
        [SerializeField]
        private PercentCriteria _percentCriteria;

        private const string FleetCountTooltipTextKey = "sendfleetscreen_fleet_volume_tooltip_text";
        private const int TooltipWidth = 230;

        /// <summary>
        /// Holds one entry per available unit type, in the order of the available list; counts are
        /// changed in place.
        /// </summary>
        public readonly List<UnitInfo> SelectedUnits = new List<UnitInfo>();

        private List<UnitInfo> _allUnits;
        /// <summary>
        /// Baselines from Setup or the last drag start, holding the counts selected and the counts
        /// still free for each type.
        /// </summary>
        private UnitInfo[] _startSelectedUnits;
        private UnitInfo[] _startNotSelectedUnits;
        private const float ButtonChangeValue = 0.01f;
        private bool _lastChangeMattered;

        private void OnEnable()
        {
            if (_buttonIncrease != null)
            {
                _buttonIncrease.onClick.AddIfNotPresent(ButtonIncreasePressed);
            }
            if (_buttonDecrease != null)
            {
                _buttonDecrease.onClick.AddIfNotPresent(ButtonDecreasePressed);
            }

            if (_inputValue != null)
            {
                _inputValue.OnDeselected.Subscribe(InputValueDeselected);
                _inputValue.onSubmit.AddIfNotPresent(InputValueSubmitted);
            }

            // Removing before adding keeps a repeated enable from subscribing twice, and removing
            // an absent handler from an event does nothing.
            _slider.OnValueDragStarting -= ValueDragStarting;
            _slider.OnValueDragStarting += ValueDragStarting;

            _slider.OnValuesChanged -= ValuesChanged;
            _slider.OnValuesChanged += ValuesChanged;
        }

        private void OnDestroy()
        {
            // Runs the same unsubscription that happens on disable.
            OnDisable();
        }

        private void OnDisable()
        {
            if (_buttonIncrease != null)
            {
                _buttonIncrease.onClick.RemoveIfPresent(ButtonIncreasePressed);
            }
            if (_buttonDecrease != null)
            {
                _buttonDecrease.onClick.RemoveIfPresent(ButtonDecreasePressed);
            }

            if (_inputValue != null)
            {
                _inputValue.OnDeselected.Del(InputValueDeselected);
                _inputValue.onSubmit.RemoveIfPresent(InputValueSubmitted);
            }

            _slider.OnValueDragStarting -= ValueDragStarting;
            _slider.OnValuesChanged -= ValuesChanged;
        }

        public void Setup(List<UnitInfo> allAvailableUnits, List<UnitInfo> selectedUnits, PercentCriteria percentCriteria)
        {
            _percentCriteria = percentCriteria;
            Setup(allAvailableUnits, selectedUnits);
        }

        public void Setup(List<UnitInfo> allAvailableUnits, List<UnitInfo> selectedUnits)
        {
            _allUnits = allAvailableUnits;
            int allUnitsCount = allAvailableUnits.Count;

            SelectedUnits.Clear();
            // Capacity is set after Clear so that adding one entry per type does not need to grow
            // the list.
            SelectedUnits.Capacity = allUnitsCount;
            _startSelectedUnits = new UnitInfo[allUnitsCount];
            _startNotSelectedUnits = new UnitInfo[allUnitsCount];

            bool selectedUnitsExist = selectedUnits != null && selectedUnits.Count > 0;
            long totalSelectedCount = 0;
            long totalUnitsCount = 0;
            for (int i = 0; i < allUnitsCount; i++)
            {
                UnitInfo availableUnit = _allUnits[i];
                string unitId = availableUnit.Id;
                // A type missing from the selected list starts at 0, and its whole available count
                // is unselected.
                UnitInfo selectedUnit = selectedUnitsExist ? selectedUnits.FirstOrDefault(q => q.Id == unitId) : null;
                int selectedCount = selectedUnit != null ? selectedUnit.Count : 0;
                var newUnit = new UnitInfo
                {
                    Id = unitId,
                    Count = selectedCount,
                };

                SelectedUnits.Add(newUnit);
                _startSelectedUnits[i] = new UnitInfo
                {
                    Id = newUnit.Id,
                    Count = newUnit.Count,
                };
                _startNotSelectedUnits[i] = new UnitInfo
                {
                    Id = newUnit.Id,
                    Count = availableUnit.Count - newUnit.Count,
                };

                // Without a prior selection the totals stay 0, so the slider starts at 0.
                if (!selectedUnitsExist)
                {
                    continue;
                }

                switch (_percentCriteria)
                {
                    case PercentCriteria.UnitCount:
                        totalSelectedCount += selectedCount;
                        totalUnitsCount += availableUnit.Count;
                        break;
                    default:
                        throw new NotImplementedException("Exception! This widget does not know what to do with " + _percentCriteria + " percent criteria!");
                }
            }

            // Share of selected units across all types; for example, 4 of 10 of one type and 0 of
            // 10 of another give 0.2.
            var percent = totalSelectedCount == 0 || totalUnitsCount < float.Epsilon ? 0f : Mathf.Clamp01((float)totalSelectedCount/totalUnitsCount);
            _slider.Setup(percent);

            UpdatePercentageValue();
        }

        public void SetValue(float newValue)
        {
            // Moves by the difference from the current value, so the change goes through the same
            // path as the buttons.
            _slider.ChangeValue(newValue - _slider.value);
        }

        private void UpdatePercentageValue()
        {
            // Rounded to a whole percent; for example, 0.347 shows as 35%.
            int current = Mathf.RoundToInt(_slider.value * 100);
            if (_labelValue != null)
            {
                _labelValue.text = current + "%";
            }
            if (_inputValue != null)
            {
                _inputValue.Set(current.ToString(), false);
            }
        }

        private void ValueDragStarting(float startValue)
        {
            // Re-basing at drag start matches the slider resetting its start value. A new drag
            // therefore scales the counts held now rather than those from Setup.
            for (int i = 0, count = _allUnits.Count; i < count; i++)
            {
                _startSelectedUnits[i].Count = SelectedUnits[i].Count;
                _startNotSelectedUnits[i].Count = _allUnits[i].Count - SelectedUnits[i].Count;
            }
        }

        private void ValuesChanged(float value, float existingCoeff, float availableCoeff)
        {
            var hadValueDifference = false;
            
            for (int i = 0, count = _allUnits.Count; i < count; i++)
            {
                int oldCount = SelectedUnits[i].Count;
                // Counts below the baseline shrink with existingCoeff, and free units are added
                // with availableCoeff. Take baselines of 4 selected and 6 free for one type, and 0
                // and 10 for another. Moving from 0.2 to 0.6 gives coefficients 1 and 0.5, so the
                // counts become 7 and 5, which is 12 of 20, or 60%.
                var newCount = Mathf.RoundToInt(_startSelectedUnits[i].Count * existingCoeff + _startNotSelectedUnits[i].Count * availableCoeff);
                SelectedUnits[i].Count = newCount;

                if (oldCount != newCount)
                {
                    hadValueDifference = true;
                }
            }

            _lastChangeMattered = hadValueDifference;

            if (hadValueDifference)
            {
                OnSelectionChanged.SafeInvoke(SelectedUnits);
            }

            UpdatePercentageValue();
        }

        private void InputValueDeselected()
        {
            UpdatePercentageValue();
        }

        private void InputValueSubmitted()
        {
            int percent;
            // A non-numeric entry just restores the shown percentage.
            if (!int.TryParse(_inputValue.value, out percent))
            {
                UpdatePercentageValue();
                return;
            }
            // Out-of-range entries are clamped; for example, 150 becomes 100% and -5 becomes 0%.
            var value = Mathf.Clamp01((float)percent/100);
            SetValue(value);

            UpdatePercentageValue();
        }

        private void ButtonIncreasePressed()
        {
            // Each press moves the slider by one percentage point.
            _slider.ChangeValue(ButtonChangeValue);
        }

        private void ButtonDecreasePressed()
        {
            _slider.ChangeValue(-ButtonChangeValue);
        }

        private void ShowFleetCountTooltip()
        {
            // Instantiates the tooltip prefab, which needs a UILabel component, and shows it above
            // the tooltip target.
            var toolTip = _tooltipPrefab.Instantiate().GetComponent<UILabel>();
            toolTip.text = NLocaleSystem.GetString(FleetCountTooltipTextKey);
            toolTip.width = TooltipWidth;
            StandaloneWidgetHelper.ShowTooltip(toolTip.gameObject, _tooltipTarget.gameObject, TooltipContainer.TooltipPosition.Top, false);
        }
    }
}
