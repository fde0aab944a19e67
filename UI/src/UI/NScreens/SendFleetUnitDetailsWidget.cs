/*
 * Detail panel for a single unit type in the send-fleet selection. Activate reads the unit's
 * params, current selection and available count from the SendFleetModel. It then configures the
 * slider, capped by the planet's fleet volume limit when one exists, and syncs the text input
 * before subscribing to model, fleet, slider and buff events. Slider moves write the count back to
 * the model and refresh the attack, armor and volume totals. Typed input is clamped and handed to
 * the slider. Hide caps the selection at the volume limit, unsubscribes and raises OnValuesChanged
 * and OnClosed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using Core.Utilities.Extensions;
using QUATELOR.Common;
using QUATELOR.Common.Helpers.NConstants;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Sliders;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using UI.NSubScreens.NUnitInfoSubScreen;
using UI.NWidgets.V2;
using UnityEngine;

namespace UI.NScreens
{
    public class SendFleetUnitDetailsWidget : MonoBehaviour
    {
        [SerializeField] private UILabel _attackLabel;
        [SerializeField] private UILabel _armorLabel;
        [SerializeField] private UILabel _volumeLabel;
        [SerializeField] private UILabel _presetUnitsLabel;
        [SerializeField] private NWidgetUnitParam _attackWidget;
        [SerializeField] private NWidgetUnitParam _armorWidget;

        [SerializeField] private QUATELOR.Localization.QUATELORLabelLocale _unitNameLocale;
        [SerializeField] private UIButton _closeButton;
        [SerializeField] private UIButton _infoButton;
        [SerializeField] private UIInput _shipsCountInput;
        [SerializeField] private NSliderWrapper _sliderUnitSelection;
        [SerializeField] private UiUnitRtController _shipView;
        [SerializeField] private GameObject _presetUnitsContainer;

        [SerializeField] private GameObject _slowMarkContainer;

        [SerializeField] private List<UIEventTrigger> _closeButtons;
        [SerializeField] private List<UITweener> _slowMarkTweeners;

        private readonly NAnimatedData _attackAnimatedData = new NAnimatedData();
        private readonly NAnimatedData _armorAnimatedData = new NAnimatedData();
        private readonly NAnimatedData _volumeAnimatedData = new NAnimatedData();

        /// <summary>
        /// Guards Subscribe and Unsubscribe so a repeated Activate or Deactivate neither adds nor
        /// removes handlers twice.
        /// </summary>
        private bool _subscribed;

        private int _maxCount;
        private int _presetCount;
        /// <summary>
        /// int.MaxValue means no volume cap. SetupSlider lowers it when the planet has a fleet
        /// volume limit.
        /// </summary>
        private int _limitByVolume;

        private UnitParams _unitParams;
        private UnitInfo _selection;

        private SendFleetModel _model;

        /// <summary>
        /// Both events start with empty handlers, so they can be raised without a null check even
        /// when nobody has subscribed.
        /// </summary>
        public event Action<string> OnValuesChanged = (u) => { };
        public event Action<UnitParams> OnClosed = (p) => { };

        public string CurrentUnitId => _unitParams?.Id;
        /// <summary>
        /// Read anew on every access. The as-cast yields null when the fleet's container is not an
        /// ObservableUnitContainer.
        /// </summary>
        private ObservableUnitContainer CurrentFleet => GameClient.Instance.User.Planets.Planet.Fleet.UnitContainer as ObservableUnitContainer;

        /// <summary>
        /// Unsubscribes first, so switching straight from one unit to another drops the previous
        /// unit's handlers before state is replaced. The volume cap and preset count are reset for
        /// the new unit.
        /// </summary>
        public void Activate(string unitId, SendFleetModel model)
        {
            Unsubscribe();
            
            _model = model;
            _unitParams = _model.GetUnitParams(unitId);
            _selection = _model.GetSelection(unitId);
            _maxCount = _model.GetMaxCount(unitId);
            _limitByVolume = int.MaxValue;
            _presetCount = 0;

            SetupSlider();

            _shipsCountInput.value = _selection.Count.ToString();
            _shipsCountInput.Submit();

            _shipView.Show(unitId, false);
            _unitNameLocale.Id = $"Unit_Name_{_unitParams.Id}";

            RefreshValues(true);
            RefreshMissingCount();
            RefreshSlowMark();

            Subscribe();
        }

        private void SetupSlider()
        {
            var fleetVolumeLimit = Client.Helpers.UserPlanetHelper.GetFleetVolumeLimit();
            
            if (fleetVolumeLimit == null)
            {
                // Without a volume limit, the slider gets the full range 0 to _maxCount.
                _sliderUnitSelection.ConfigureSlider(0, _maxCount, 0, _maxCount, _selection.Count);
            }
            else
            {
                // Volume already taken by the other selected unit types, computed as their
                // per-unit Units times their selected Count.
                var nonPickedUnitsVolume = _model.SelectedUnits
                    .Where(u => u.Id != _unitParams.Id)
                    .Sum(u => _model.GetUnitParams(u.Id).Units * u.Count);

                // Example: a limit of 1000, 100 used by other types and 30 Units per ship give 30.
                // The result is clamped to 0 to _maxCount, so a limit already exceeded by other
                // types gives 0, and a _maxCount of 20 gives 20.
                var maxUnitsCount = (fleetVolumeLimit - nonPickedUnitsVolume) / _unitParams.Units;
                _limitByVolume = Mathf.Clamp((int) maxUnitsCount.Value, 0, _maxCount);
                _sliderUnitSelection.ConfigureSlider(0, _maxCount, 0, _limitByVolume, _selection.Count, true);
            }
        }

        public void Deactivate()
        {
            Unsubscribe();
        }

        /// <summary>
        /// Clamps the selection before notifying, so listeners of OnValuesChanged and OnClosed see
        /// the capped count.
        /// </summary>
        public void Hide()
        {
            LimitSelectedCount();
            Deactivate();
            _shipView.Hide();
            OnValuesChanged(_unitParams.Id);
            OnClosed(_unitParams);
        }

        public void SetPresetUnitCount(int presetCount)
        {
            _presetCount = presetCount;
            RefreshMissingCount();
        }

        /// <summary>
        /// Attack and armor apply the user's bonuses to a single unit's stat, then multiply by the
        /// selected count. Example: damage 10 raised to 12, times 5 ships, gives 60. Volume is the
        /// plain per-unit Units times count.
        /// </summary>
        private void RefreshValues(bool instant)
        {
            var bonuses = GameClient.Instance.User.Bonuses;
            
            // Only used in the Animate branch, where it is always -1.
            var direction = instant ? 0 : -1;
            var attack = bonuses.ApplyBonusTo(_unitParams.Damage, BoostTypes.AttackMultiplier, _unitParams.Id) * _selection.Count;
            var armor = bonuses.ApplyBonusTo(_unitParams.Hp, BoostTypes.HullArmorMultiplier, _unitParams.Id) * _selection.Count;
            var volume = _unitParams.Units * _selection.Count;
            
            var attackFactor = GameClient.Instance.User.Buffs.NGetBuff(BoostTypes.AttackMultiplier, string.Empty, 0);
            var armorFactor = GameClient.Instance.User.Buffs.NGetBuff(BoostTypes.HullArmorMultiplier, string.Empty, 0);
            
            // When there is no volume limit, the comparison with a null limit is false, so the
            // label keeps the normal colour.
            var isLimitExceeded = _model.FleetVolume > Client.Helpers.UserPlanetHelper.GetFleetVolumeLimit();

            _attackWidget.SetBoost((float)attackFactor);
            _armorWidget.SetBoost((float)armorFactor);

            _volumeLabel.color = isLimitExceeded
                ? NColoursHelper.ValueOverflowColor
                : NColoursHelper.ValueNormalColor;

            if (instant)
            {
                _attackAnimatedData.Set(_attackLabel, attack, NAnimatedData.ReductFormatLong);
                _armorAnimatedData.Set(_armorLabel, armor, NAnimatedData.ReductFormatLong);
                _volumeAnimatedData.Set(_volumeLabel, volume, NAnimatedData.ReductFormatLong);
            }
            else
            {
                _attackAnimatedData.Animate(_attackLabel, attack, direction, NAnimatedData.ReductFormatLong);
                _armorAnimatedData.Animate(_armorLabel, armor, direction, NAnimatedData.ReductFormatLong);
                _volumeAnimatedData.Animate(_volumeLabel, volume, direction, NAnimatedData.ReductFormatLong);
            }
        }

        private void RefreshSlowMark()
        {
            // A reference comparison with the model's slowest unit. The mark shows only when this
            // exact selection object is the slowest one.
            var isSlowestSelected = _selection == _model.SlowestUnit;
            if (!isSlowestSelected)
            {
                _slowMarkContainer.SetActive(false);
                return;
            }

            if (!_slowMarkContainer.activeSelf)
            {
                _slowMarkContainer.gameObject.SetActive(true);
            }
            
            // Restarts every tweener from its beginning on each call, so the mark replays its
            // animation whenever the slowest unit is re-evaluated.
            foreach (var tweener in _slowMarkTweeners)
            {
                tweener.ResetToBeginning();
                tweener.PlayForward();
            }
        }

        private void Subscribe()
        {
            if (_subscribed)
            {
                return;
            }
            _subscribed = true;

            _model.SlowestUnitChanged += RefreshSlowMark;
            CurrentFleet.UnitChangedEvent += OnUnitChangedEvent;
            _sliderUnitSelection.OnUnlimitedValueChange += OnSliderValueChanged;
            GameClient.Instance.User.Context.BuffWarnings.BuffDoneEvent += OnBuffDone;
        }
        
        private void Unsubscribe()
        {
            if (!_subscribed)
            {
                return;
            }
            _subscribed = false;

            _model.SlowestUnitChanged -= RefreshSlowMark;
            if (CurrentFleet != null)
            {
                CurrentFleet.UnitChangedEvent -= OnUnitChangedEvent;
            }
            _sliderUnitSelection.OnUnlimitedValueChange -= OnSliderValueChanged;
            GameClient.Instance.User.Context.BuffWarnings.BuffDoneEvent -= OnBuffDone;
        }

        private void LimitSelectedCount()
        {
            // Only writes to the model when the count is out of range. Example: with a cap of 30,
            // a count of 40 becomes 30 and a count of -2 becomes 0.
            if (_selection.Count > _limitByVolume || _selection.Count < 0)
            {
                var limit = Mathf.Clamp(_selection.Count, 0, _limitByVolume);
                _model.SetSelection(_selection.Id, limit);
            }
        }

        #region UI Event Callback

        /// <summary>
        /// Ignores changes to other unit types. args.Count is added as a change, so a value of -3
        /// lowers the available count by three.
        /// </summary>
        private void OnUnitChangedEvent(ObservableUnitContainer.UnitChangedEventArgs args)
        {
            if (args.UnitParams.Id != _unitParams.Id)
            {
                return;
            }
                
            _maxCount += args.Count;
            OnMaxUnitCountChanged();
        }

        /// <summary>
        /// Writes the new count to the model, mirrors it into the text input, animates the totals
        /// and tells listeners which unit changed.
        /// </summary>
        private void OnSliderValueChanged(int value)
        {
            _model.SetSelection(_unitParams.Id, value);
            _shipsCountInput.value = value.ToString();
            RefreshValues(false);
            OnValuesChanged(_unitParams.Id);
        }

        /// <summary>
        /// Text that does not parse as an integer is ignored and keeps focus. A parsed value is
        /// clamped to 0 to _maxCount before being handed to the slider, so "-5" becomes 0 and 999
        /// with 120 available becomes 120.
        /// </summary>
        private void OnShipsInputValueSumbitted()
        {
            if (!int.TryParse(_shipsCountInput.value, out var newCount))
                return;

            _shipsCountInput.RemoveFocus();

            newCount = newCount < 0 ? 0 : newCount;
            newCount = newCount > _maxCount ? _maxCount : newCount;
            _sliderUnitSelection.CurrentValue = newCount;
        }

        private void OnInfoBtnPressed()
        {
            QUATELOR.QUATELORSystem.Instance.ShowScreen(ScreenType.UnitInfo, new SSParamsUnitInfo(_unitParams));
        }

        private void OnBuffDone(SA.Shared.Logic.Modules.UserLogic.Buffs.Buff buff)
        {
            RefreshValues(true);
        }
        
        /// <summary>
        /// When no ships of this type remain, the volume cap is zeroed before Hide, so Hide clamps
        /// the selection to 0. The slider and missing-count display are still refreshed afterwards.
        /// </summary>
        private void OnMaxUnitCountChanged()
        {
            if (_maxCount == 0)
            {
                _limitByVolume = 0;
                Hide();
            }
            
            SetupSlider();
            RefreshMissingCount();
        }

        private void RefreshMissingCount()
        {
            // The preset warning shows when the preset asks for more ships than are available.
            // Example: a preset of 10 with 6 available shows the container with 10.
            var missing = _presetCount > _maxCount;
            _presetUnitsContainer.SetActive(missing);
            _presetUnitsLabel.text = _presetCount.ToString();
        }

        #endregion

        #region Unity Messages

        /// <summary>
        /// The extra close triggers are wired only while the panel is enabled. OnDisable removes
        /// them.
        /// </summary>
        private void OnEnable()
        {
            _closeButtons.ForEach(button =>
            {
                button.onClick.AddIfNotPresent(Hide);
            });
        }

        private void OnDisable()
        {
            _closeButtons.ForEach(button =>
            {
                button.onClick.RemoveIfPresent(Hide);
            });
        }

        /// <summary>
        /// These handlers are added once for the lifetime of the object; Activate and Deactivate do
        /// not touch them.
        /// </summary>
        private void Start()
        {
            _closeButton.onClick.AddIfNotPresent(Hide);

            _shipsCountInput.onSubmit.AddIfNotPresent(OnShipsInputValueSumbitted);
            _infoButton.onClick.AddIfNotPresent(OnInfoBtnPressed);
        }

        #endregion
    }
}
