/*
 * Sub-screen that offers a partial warp or a trip to the repair workshop for a warp beacon cell.
 * ActivateContents caches the parameters, wires both buttons, activates the supplied
 * WarpPartialScreenViewModel and fills the power, space and price widgets from its parent model.
 * ScreenHideStarted undoes the button and model wiring in the same shape. If the model reports the
 * slot deactivated, the screen goes back. Both actions go back first and then run the caller's
 * callback, either at once under battery saving or after a short coroutine delay.
 */
using Client;
using Core;
using Core.Utilities.Extensions;
using PelteLix.UnityCore.CoroutineSystem;
using QUATELOR;
using QUATELOR.Localization;
using QUATELOR.Screens;
using QUATELOR.Widgets.Buttons;
using QUATELOR.Widgets.Labels;
using SA.Shared.Logic.Utilities;
using System;
using System.Collections;
using UI.NWidgets.V2;
using UnityEngine;
using Random = UnityEngine.Random;

namespace UI.NSubScreens.NWarpPartialSubScreen
{
    public class TwcWarpPartialSubScreen : QUATELORSubScreen
    {

        [SerializeField]
        protected UILabel LabelInfo;
        [SerializeField]
        protected NWidgetPowerVolume WidgetPowerMoved;
        [SerializeField]
        protected NWidgetPowerVolume WidgetPowerDestroyed;
        [SerializeField]
        protected QUATELOR.Widgets.Labels.LabelWidget.NWidgetValueSlashValue WidgetSlashValue;
        [SerializeField]
        protected NLocalizedButton ButtonRepairWorkshop;
        [SerializeField]
        protected NValueButton ButtonPartialWarp;

        private WarpPartialSubScreenParameters _cachedParameters;

        private WarpPartialScreenViewModel _model;

        public override ScreenType ScreenType
        {
            get { return ScreenType.TwcPartialWarp; }
        }

        protected override void ActivateContents(AbstractScreenParameters parameters)
        {
            base.ActivateContents(parameters);

            // Cached because the button handlers and coroutines read the callbacks after this
            // method returns.
            _cachedParameters = (WarpPartialSubScreenParameters) parameters;

            // AddIfNotPresent keeps repeated activations from attaching the handlers twice.
            ButtonRepairWorkshop.onClick.AddIfNotPresent(OnShowRepairWorkshop);
            ButtonPartialWarp.onClick.AddIfNotPresent(OnPartialWarp);

            _model = _cachedParameters.ViewModel;
            _model.Activate();
            _model.SlotDeactivated += OnCancel;

            var permanentLoss = _model.ParentModel.PowerPotentialLosses;

            // Moved power is total power minus the permanent loss: with Power 1000 and
            // PowerPotentialLosses 250, the widgets show 750 recovered and 250 lost.
            WidgetPowerMoved.SetupPowerRecovered(_model.ParentModel.Power - permanentLoss);
            WidgetPowerDestroyed.SetupPowerLost(permanentLoss);

            WidgetSlashValue.SetupLongValue(_model.ParentModel.UnitsOccupiedSpace, _model.ParentModel.RepairWorkshopFreeSpace);

            ButtonPartialWarp.Setup(null, _model.ParentModel.WarpPrice);
        }

        public void Refresh()
        {
        }

        private void OnCancel()
        {
            QUATELORSystem.Instance.Back();
        }

        private void OnShowRepairWorkshop()
        {
            QUATELORSystem.Instance.Back();

            if (MainApplication.Instance.Preferences.BatterySaving)
            {
                _cachedParameters.OnShowRepairWorkshop?.Invoke();
            }
            else
            {
                // The coroutine runs on the application's coroutine manager with this screen as
                // its owner and waits 0.1 s before invoking the callback.
                MainApplication.Instance.CoroutineManager.StartCoroutine(this, ShowRepairWorkshopCoroutine());
            }
        }

        private void OnPartialWarp()
        {
            QUATELORSystem.Instance.Back();

            if (MainApplication.Instance.Preferences.BatterySaving)
            {
                _cachedParameters.OnWarpedCallback.SafeInvoke();
            }
            else
            {
                // Waits 0.5 s, longer than the workshop path, before OnWarpedCallback runs.
                MainApplication.Instance.CoroutineManager.StartCoroutine(this, DelayedCallbackCall());
            }
        }

        private IEnumerator DelayedCallbackCall()
        {
            yield return new CoroutineSystemWaitForSeconds(0.5f);

            _cachedParameters.OnWarpedCallback.SafeInvoke();
        }

        private IEnumerator ShowRepairWorkshopCoroutine()
        {
            yield return new CoroutineSystemWaitForSeconds(0.1f);

            _cachedParameters.OnShowRepairWorkshop?.Invoke();
        }

        protected override void ScreenHideStarted()
        {
            base.ScreenHideStarted();

            // Unsubscribing before Deactivate stops a late slot deactivation from calling Back
            // while the screen is already hiding.
            _model.SlotDeactivated -= OnCancel;
            _model.Deactivate();

            ButtonRepairWorkshop.onClick.RemoveIfPresent(OnShowRepairWorkshop);
            ButtonPartialWarp.onClick.RemoveIfPresent(OnPartialWarp);
        }
    }
}
