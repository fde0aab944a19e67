/*
 * Shows the fleet's travel speed on the send-fleet screen and lets the player step the speed
 * factor up or down in quarters. Activate stores the SendFleetModel, subscribes to its
 * fleet-selection and speed-factor events and wires the plus and minus buttons. Deactivate undoes
 * all of that. Every model change runs RefreshValues, which derives the absolute speed, sets or
 * animates the two value labels, and shows the matching number of progress bar segments.
 * LateUpdate then joins the two label texts into one line every frame. OnEnable and OnDisable
 * separately hook the tooltip and buff-expiry events.
 */
using System.Collections.Generic;
using DG.Tweening;
using Core;
using Core.Utilities.Extensions;
using QUATELOR.Widgets;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NScreens.ShipyardScreen.Tooltips;
using UI.NWidgets.V2;
using UnityEngine;

namespace UI.NScreens.NFleetSendScreen
{
    public class NSendFleetSpeedItem : MonoBehaviour
    {
        /// <summary>
        /// Filled in LateUpdate with the absolute label text first and the relative label text
        /// second, so the result reads as the speed followed by the percentage in parentheses.
        /// </summary>
        private const string SpeedLabelFormat = "{0}Au ({1}%)";

        [SerializeField] private UILabel _speedLabel;
        [SerializeField] private UILabel _speedAbsoluteLabel;
        [SerializeField] private UILabel _speedRelativeLabel;
        [SerializeField] private NWidgetUnitParam _speedWidget;
        [SerializeField] private UIButton _plusSpeedButton;
        [SerializeField] private UIButton _minusSpeedButton;

        [SerializeField] private UIWidget _tooltipWidget;
        [SerializeField] private TooltipVisibilityController _speedTooltipController;
        [SerializeField] private float _tooltipOffset;
        [SerializeField] private float _tooltipShowTime;

        /// <summary>
        /// Enabled from the start of the list, in proportion to the speed factor; see
        /// SetSpeedProgressbar.
        /// </summary>
        [SerializeField] private List<GameObject> _speedProgressbarSegments;

        private readonly NAnimatedData _speedAbsoluteAnimatedData = new NAnimatedData();
        private readonly NAnimatedData _speedRelativeAnimatedData = new NAnimatedData();

        private SendFleetModel _model;
        /// <summary>
        /// Lets the first refresh after Activate write the labels directly instead of animating
        /// them from stale values.
        /// </summary>
        private bool _firstData = true;

        /// <summary>
        /// Must run before any refresh, because every refresh reads _model. The first refresh here
        /// is instant, so the labels jump straight to the current values.
        /// </summary>
        public void Activate(SendFleetModel model)
        {
            _model = model;
            _model.FleetSelectionChanged += OnFleetSelectionChanged;
            _model.SpeedFactor.Changed += OnSpeedFactorChanged;

            _plusSpeedButton.onClick.AddIfNotPresent(OnPlusButtonPressed);
            _minusSpeedButton.onClick.AddIfNotPresent(OnMinusButtonPressed);
            _firstData = true;
            RefreshValues(true);
        }

        /// <summary>
        /// The null check lets Deactivate be called before any Activate. The buttons are unhooked
        /// in either case.
        /// </summary>
        public void Deactivate()
        {
            if (_model != null)
            {
                _model.FleetSelectionChanged -= OnFleetSelectionChanged;
                _model.SpeedFactor.Changed -= OnSpeedFactorChanged;
            }
           
            _plusSpeedButton.onClick.RemoveIfPresent(OnPlusButtonPressed);
            _minusSpeedButton.onClick.RemoveIfPresent(OnMinusButtonPressed);
        }


        private void OnFleetSelectionChanged()
        {
            RefreshValues(false);
        }

        private void OnSpeedFactorChanged(float previous, float current)
        {
            RefreshValues(false);
        }

        /// <summary>
        /// Gets the raw maximum speed for the selected units. A negative value is shown as 0.
        /// Otherwise the speed is multiplied by the speed factor and divided by GlobalDistanceCoef.
        /// Example: a raw speed of 1000, a factor of 0.5 and a coefficient of 100 give 5.
        /// </summary>
        private void RefreshValues(bool instant)
        {
            double absolute = FlightUtilities.DetermineMaxPossibleFleetSpeed(GameClient.Instance.User, _model.SelectedUnits);
            // With no slowest unit, the buff lookup receives an empty unit id instead of a null.
            string unitId = _model.SlowestUnit != null ? _model.SlowestUnit.Id : string.Empty;
            var bonusValue = GameClient.Instance.User.Buffs.NGetBuff(BoostTypes.Speed, unitId, 0);

            if (absolute < 0)
            {
                absolute = 0;
            }
            else
            {
                absolute *= _model.SpeedFactor.Value;
                absolute /= (double)GameParams.Instance.GlobalDistanceCoef;
            }

            // The Animate branch only runs when _firstData is false, so the direction passed there
            // is always -1.
            int direction = _firstData ? 0 : -1;

            // The buff is scaled to a percentage for the widget, so 0.2 becomes 20.
            _speedWidget.SetBoost((float)bonusValue * 100);
            if (_firstData || instant)
            {
                _speedAbsoluteAnimatedData.Set(_speedAbsoluteLabel, absolute, NAnimatedData.TwoPointValueFormat);
                _speedRelativeAnimatedData.Set(_speedRelativeLabel, _model.SpeedFactor.Value * 100, NAnimatedData.ReductFormat);
            }
            else
            {
                _speedAbsoluteAnimatedData.Animate(_speedAbsoluteLabel, absolute, direction, NAnimatedData.TwoPointValueFormat);
                _speedRelativeAnimatedData.Animate(_speedRelativeLabel, _model.SpeedFactor.Value * 100, direction, NAnimatedData.ReductFormat);
            }


            SetSpeedProgressbar(_model.SpeedFactor.Value);

            if (_firstData)
            {
                _firstData = false;
            }
        }

        private void SetSpeedProgressbar(float value)
        {
            // Mathf.RoundToInt rounds halves to the nearest even number. With 8 segments, a factor
            // of 0.75 lights 6 segments. With 10 segments, a factor of 0.25 (2.5) lights only 2.
            var count = Mathf.RoundToInt(_speedProgressbarSegments.Count * value);

            for (int i = 0; i < _speedProgressbarSegments.Count; i++)
            {
                GameObject segment = _speedProgressbarSegments[i];
                bool active = i < count;

                segment.SetActive(active);
            }
        }



        #region UI Event Callback

        /// <summary>
        /// Steps the factor up by 0.25 only while it is below 1, so 0.75 becomes 1 and 1 stays at
        /// 1.
        /// </summary>
        private void OnPlusButtonPressed()
        {
            if (_model.SpeedFactor.Value < 1)
            {
                _model.SpeedFactor.Value += 0.25f;
            }
        }

        /// <summary>
        /// Steps the factor down only while it is above 0.25, so 0.25 is the lowest value these
        /// buttons reach.
        /// </summary>
        private void OnMinusButtonPressed()
        {
            if (_model.SpeedFactor.Value > 0.25f)
            {
                _model.SpeedFactor.Value -= 0.25f;
            }
        }

        /// <summary>
        /// Places the tooltip _tooltipOffset below its resting spot, then slides it to the local
        /// origin with an OutExpo ease. Over the same _tooltipShowTime it fades the alpha linearly
        /// from 0 to 1.
        /// </summary>
        private void OnShowTooltip()
        {
            _tooltipWidget.gameObject.SetActive(true);
            _tooltipWidget.transform.localPosition = Vector3.down * _tooltipOffset;

            DOTween.Kill(_tooltipWidget);
            DOTween.To(
                () => _tooltipWidget.transform.localPosition,
                pos => _tooltipWidget.transform.localPosition = pos,
                Vector3.zero,
                _tooltipShowTime)
                .SetEase(Ease.OutExpo);

            _tooltipWidget.alpha = 0;
            DOTween.ToAlpha(() => _tooltipWidget.color, a => _tooltipWidget.color = a, 1f, _tooltipShowTime).SetEase(Ease.Linear);
        }

        private void OnHideTooltip()
        {
            _tooltipWidget.gameObject.SetActive(false);
        }

        /// <summary>
        /// When a buff expires, the speed bonus may change, so the values are redrawn at once. This
        /// needs _model to have been set by Activate.
        /// </summary>
        private void OnBuffDone(Buff buff)
        {
            RefreshValues(true);
        }
        #endregion

        #region Unity Messages

        private void OnEnable()
        {
            _speedTooltipController.ShowTooltip += OnShowTooltip;
            _speedTooltipController.HideTooltip += OnHideTooltip;
            GameClient.Instance.User.Context.BuffWarnings.BuffDoneEvent += OnBuffDone;
        }

        private void OnDisable()
        {
            // Hides the tooltip first so it is not left visible the next time the object is
            // enabled.
            OnHideTooltip();
            _speedTooltipController.ShowTooltip -= OnShowTooltip;
            _speedTooltipController.HideTooltip -= OnHideTooltip;
            GameClient.Instance.User.Context.BuffWarnings.BuffDoneEvent -= OnBuffDone;
        }

        /// <summary>
        /// Runs after the per-frame label animations have updated their texts, so the combined line
        /// matches what the two labels show.
        /// </summary>
        private void LateUpdate()
        {
            _speedLabel.text = string.Format(SpeedLabelFormat, _speedAbsoluteLabel.text, _speedRelativeLabel.text);
        }

        #endregion
    }
}
