/*
 * Shows the header of the fleet-send screen: the fleet volume against the planet's volume limit,
 * and the battle power, cargo capacity and fuel cost of the current selection. Activate binds to a
 * SendFleetModel and subscribes to its selection and speed-factor events and to the user's
 * buff-done event. Each of those events re-runs RefreshLabelsValue, which computes the figures and
 * either sets them at once or animates them. Deactivate removes the subscriptions. When there is
 * no volume limit, the volume row is hidden and never refreshed. Crossing the limit switches the
 * volume widgets to overflow colours and can show a one-time tooltip.
 */
using QUATELOR.Common.Helpers.NConstants;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Deprecated;
using UI.NScreens.NMccScreen.Widgets;
using UI.NStandalones;
using UI.NWidgets.V2;

namespace UI.NScreens.NFleetSendScreen
{
    using System;
    using System.Linq;
    using Client.Helpers;
    using Core;
    using Core.Utilities.Extensions;
    using Core.Utilities.GameObject;
    using DG.Tweening;
    using QUATELOR;
    using SA.Shared.Logic.Modules.UserLogic.Buffs;
    using SA.Shared.Logic.Modules.UserLogic.Flights;
    using SA.Shared.Logic.Parameters.GameParameters;
    using SA.Shared.Logic.Storable.UserLogic;
    using UnityEngine;

    public class NSendFleetHeaderInfoItem : MonoBehaviour
    {
        [SerializeField] private UILabel _volumeLabel;
        [SerializeField] private UILabel _powerLabel;
        [SerializeField] private UILabel _cargoLabel;
        [SerializeField] private UILabel _fuelLabel;
        [SerializeField] private UIProgressBar _volumeProgressBar;
        [SerializeField] private UISprite _progressbarBackground;
        [SerializeField] private UISprite _progressbarForeground;
        [SerializeField] private GameObject _volumeWidget;
        [SerializeField] private NWidgetUnitParam _fuelWidget;
        [SerializeField] private GalaxyEntityInfoWidget _targetInfo;
        [SerializeField] private UITable _paramsTable;
        [SerializeField] private UIEventTrigger _tooltipButton;
        [SerializeField] private GameObject _tooltipTarget;
        [SerializeField] private GameObject _tooltipPrefab;

        private const string FleetVolumeTooltipTextKey = "sendfleetscreen_fleet_volume_tooltip_text";
        private const int TooltipWidth = 230;
        
        /// <summary>
        /// Each NAnimatedData keeps the animation state of one label or bar between refreshes, so a
        /// new value animates from what is currently shown.
        /// </summary>
        private readonly NAnimatedData _volumeAnimatedData = new NAnimatedData();
        private readonly NAnimatedData _volumeProgressBarAnimatedData = new NAnimatedData();

        private readonly NAnimatedData _powerAnimatedData = new NAnimatedData();
        private readonly NAnimatedData _cargoAnimatedData = new NAnimatedData();
        private readonly NAnimatedData _fuelAnimatedData = new NAnimatedData();

        private SendFleetModel _model;
        /// <summary>
        /// True until the first refresh after Activate. It makes that refresh use a start value of
        /// 0 instead of -1.
        /// </summary>
        private bool _firstData = true;

        /// <summary>
        /// Overflow state from the previous volume refresh. It lets the tutorial tooltip react only
        /// to the step from under the limit to over it.
        /// </summary>
        private bool _prevOverflow;

        public void Activate(SendFleetModel model)
        {
            _model = model;
            _model.FleetSelectionChanged += OnFleetSelectionChanged;
            _model.SpeedFactor.Changed += OnSpeedFactorChanged;

            _firstData = true;

            _targetInfo.Setup(_model.Target);
            // RefreshFleetVolume returns early in the same no-limit case, so the hidden widget is
            // never updated.
            _volumeWidget.SetActive(UserPlanetHelper.GetFleetVolumeLimit() != null);

            // Asks the table to lay out its rows again, because the volume row may just have been
            // shown or hidden.
            _paramsTable.repositionNow = true;

            // This is a user-wide event, so Deactivate has to remove the handler to stop refreshes
            // after the screen closes.
            GameClient.Instance.User.Context.BuffWarnings.BuffDoneEvent += OnBuffDone;

            // The first fill after Activate is instant rather than animated.
            RefreshLabelsValue(true);
        }

        public void Deactivate()
        {
            // The null check covers Deactivate being called before any Activate. Removing the buff
            // handler needs no check, since removing a missing handler from a C# event does
            // nothing.
            if (_model != null)
            {
                _model.FleetSelectionChanged -= OnFleetSelectionChanged;
                _model.SpeedFactor.Changed -= OnSpeedFactorChanged;
            }

            GameClient.Instance.User.Context.BuffWarnings.BuffDoneEvent -= OnBuffDone;
        }

        private void OnSpeedFactorChanged(float previousValue, float newValue)
        {
            RefreshLabelsValue();
        }

        private void OnFleetSelectionChanged()
        {
            RefreshLabelsValue();
        }

        private void RefreshLabelsValue(bool instant = false)
        {
            // This start value is handed to every Animate call in this refresh, including the
            // volume ones.
            var startValue = _firstData ? 0 : -1;

            var user = GameClient.Instance.User;
            var planet = GameClient.Instance.PlanetProvider.UserPlanet;

            var power = FleetPower.CalculateBattlePower(_model.SelectedUnits, user.Bonuses);
            var fuel = FlightUtilities.CalculateFuel(GameClient.Instance.User, _model.ActiveSelection, planet.Id, _model.Target.Id, _model.SpeedFactor.Value);
            // For each selected unit type, the base capacity is boosted by the cargo bonus and
            // then multiplied by the count, and the results are summed. Example: capacity 100
            // boosted to 120 with 5 ships gives 600, plus 2 ships at 50 gives 700.
            var cargo = _model.SelectedUnits.Sum(u => user.Bonuses.ApplyBonusTo(_model.GetUnitParams(u.Id).Capacity, BoostTypes.Cargo, u.Id)*u.Count);

            // The fleet-consumption buff is shown on the fuel widget as a boost next to the fuel
            // figure.
            decimal fuelBuff = GameClient.Instance.User.Buffs.NGetBuff(BoostTypes.FleetConsumption, string.Empty, 0);
            _fuelWidget.SetBoost((float)fuelBuff);

            RefreshFleetVolume(instant, startValue);

            if (instant)
            {
                _cargoAnimatedData.Set(_cargoLabel, cargo, NAnimatedData.ReductFormatLong);
                _powerAnimatedData.Set(_powerLabel, power, NAnimatedData.ReductFormatLong);
                _fuelAnimatedData.Set(_fuelLabel, fuel, NAnimatedData.ReductFormatLong);
            }
            else
            {
                _cargoAnimatedData.Animate(_cargoLabel, cargo, startValue, NAnimatedData.ReductFormatLong);
                _powerAnimatedData.Animate(_powerLabel, power, startValue, NAnimatedData.ReductFormatLong);
                _fuelAnimatedData.Animate(_fuelLabel, fuel, startValue, NAnimatedData.ReductFormatLong);
            }

            // Cleared after the first refresh, so every later refresh uses -1.
            if (_firstData)
            {
                _firstData = false;
            }
        }
        
        private void RefreshFleetVolume(bool instant, long startValue)
        {
            var volumeLimit = UserPlanetHelper.GetFleetVolumeLimit();

            if (volumeLimit == null)
            {
                return;
            }

            var fleetVolume = _model.FleetVolume;
            // The ratio is clamped to 0..1 so the bar never overdraws. Example: volume 150 with
            // limit 100 gives 1.5, clamped to 1; volume 50 gives 0.5.
            var factor = Mathf.Clamp01((float)fleetVolume / volumeLimit.Value);
            // The comparison is strict, so a volume exactly equal to the limit still counts as
            // normal.
            var overflow = volumeLimit != null && fleetVolume > volumeLimit;

            // This is called before _prevOverflow is updated, so the tooltip compares against the
            // previous refresh.
            ShowTutorialVolumeTooltip(overflow);

            _prevOverflow = overflow;
            
            _volumeLabel.color = overflow ? NColoursHelper.ValueOverflowColor : NColoursHelper.ValueNormalColor;

            _progressbarBackground.color = overflow
                ? NColoursHelper.ProgressbarBackgroundOverflowColor
                : NColoursHelper.ProgressbarBackgroundNormalColor;

            _progressbarForeground.color = overflow
                ? NColoursHelper.ProgressbarForegroundOverflowColor
                : NColoursHelper.ProgressbarForegroundNormalColor;

            if (instant)
            {
                _volumeAnimatedData.Set(_volumeLabel, fleetVolume, NAnimatedData.ReductFormatLong);
                _volumeProgressBarAnimatedData.Set(_volumeProgressBar, factor);
            }
            else
            {
                _volumeAnimatedData.Animate(_volumeLabel, fleetVolume, startValue, NAnimatedData.ReductFormatLong);
                // The bar uses its own duration of 0.3f and Ease.InExpo; the labels use their
                // default animation.
                _volumeProgressBarAnimatedData.Animate(_volumeProgressBar, factor, startValue, 0.3f, Ease.InExpo);
            }
        }

        private void OnBuffDone(Buff buff)
        {
            RefreshLabelsValue(true);
        }

        /// <summary>
        /// Each call creates a new label from the prefab. It fills the label with the localized
        /// text, sets its width to 230, and hands it to the shared tooltip container, which places
        /// it below _tooltipTarget.
        /// </summary>
        private void ShowFleetVolumeTooltip()
        {
            var tooltip = Instantiate(_tooltipPrefab).GetComponent<UILabel>();
            tooltip.text = QUATELOR.Localization.NLocaleSystem.GetString(FleetVolumeTooltipTextKey);
            tooltip.width = TooltipWidth;
     
            var tooltipContainerParams = new TooltipContainerParams(tooltip.gameObject, _tooltipTarget,
                ShipyardScreen.Tooltips.TooltipContainer.TooltipPosition.Bottom);

            QUATELORSystem.Instance.TooltipContainerStandaloneWidget.Show(tooltipContainerParams);
        }

        /// <summary>
        /// The tooltip appears only when the volume goes from under the limit to over it, and only
        /// while the preference flag is unset. Setting the flag stops it from appearing again on
        /// later overflows.
        /// </summary>
        private void ShowTutorialVolumeTooltip(bool overflow)
        {
            if (overflow && !_prevOverflow)
            {
                if (!MainApplication.Instance.Preferences.SendFleetVolumeTooltipShown)
                {
                    ShowFleetVolumeTooltip();
                    MainApplication.Instance.Preferences.SendFleetVolumeTooltipShown = true;
                }
            }
        }

        /// <summary>
        /// AddIfNotPresent keeps the click handler from being added twice.
        /// </summary>
        void Start()
        {
            _tooltipButton.onClick.AddIfNotPresent(ShowFleetVolumeTooltip);
        }
    }
}
