/*
 * Shows what was lost from the warp: a destruction animation for the lost slots, the total lost
 * power, and how many slots remain unlocked. On activation it fills these from the parameters'
 * view model and places the power widget at an offset x. When the destruction widget reports that
 * its animation is done, the power widget tweens to its centred x. The OK button goes back, and
 * disabling the screen runs the caller's close callback.
 */
using Client.Base;
using Core.Utilities.Extensions;
using DG.Tweening;
using QUATELOR;
using QUATELOR.Localization;
using QUATELOR.Screens;
using SA.Shared.Client;
using SA.Shared.Logic.Utilities;
using UI.NWidgets.V2;
using UnityEngine;

namespace UI.NSubScreens.NTwcWarpLostSubScreen
{
    public class NTwcWarpLostSubScreen : QUATELORSubScreen
    {
        [SerializeField] protected UILabel LabelInfo;
        [SerializeField] protected NWidgetPowerVolume PowerVolume;
        [SerializeField] protected UIButton ButtonOk;
        [SerializeField] protected NTwcWarpLostSubScreenDestructionWidget FleetDestructionWidget;

        /// <summary>
        /// The power widget's x while the animation plays, and the x it slides to afterwards.
        /// </summary>
        private const int PowerOffsetPositon = 56;
        private const int PowerCenteredPositon = -32;

        private Tween _centeringTween;
        private WarpLostSubScreenParameters _screenParameters;

        public override ScreenType ScreenType
        {
            get
            {
                return ScreenType.TwcWarpLost;
            }
        }

        protected override void ScreenAwake()
        {
            // Subscribed once for the screen's life and removed in ScreenDestroy.
            FleetDestructionWidget.OnCoroutineFinished += ShowCoroutineFinished;
        }

        protected override void ActivateContents(AbstractScreenParameters parameters)
        {
            base.ActivateContents(parameters);

            _screenParameters = (WarpLostSubScreenParameters)parameters;
            var viewModel = _screenParameters.ViewModel;

            FleetDestructionWidget.Setup(viewModel.GetLostSlotsCount());
            PowerVolume.SetupPowerLost(viewModel.GetTotalLostPower(), UserScoreRangs.Admiral, true);
            LabelInfo.text = NLocaleSystem.GetFormattedString("twc_warplost_info", viewModel.GetAvailableSlotsCount().ToString());

            ButtonOk.onClick.AddIfNotPresent(QUATELORSystem.Instance.Back);

            var power = PowerVolume.transform;
            var pos = power.localPosition;
            pos.x = PowerOffsetPositon;
            power.localPosition = pos;
            // Stops a centring tween left from an earlier showing so it cannot move the widget
            // away from the reset offset.
            _centeringTween?.Kill();
            SetXPosition(PowerOffsetPositon);
        }

        protected override void ScreenHideFinished()
        {
            base.ScreenHideFinished();
        }

        protected override void ScreenDestroy()
        {
            FleetDestructionWidget.OnCoroutineFinished -= ShowCoroutineFinished;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // The callback is cleared after it runs so that a later disable does not call it
            // again.
            _screenParameters.CloseCallback.SafeInvoke();
            _screenParameters.CloseCallback = null;
        }

        private void ShowCoroutineFinished()
        {
            // Tweens x from its current value to -32 over one second with an OutQuint ease,
            // writing each step through SetXPosition.
            _centeringTween = DOTween.To(() => PowerVolume.transform.localPosition.x, SetXPosition, PowerCenteredPositon, 1).SetEase(Ease.OutQuint);
        }

        private void SetXPosition(float xPosition)
        {
            var power = PowerVolume.transform;
            var pos = power.localPosition;
            pos.x = xPosition;
            power.localPosition = pos;
        }
    }
}
