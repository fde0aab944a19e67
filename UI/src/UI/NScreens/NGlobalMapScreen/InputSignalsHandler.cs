using System;
using Core;
using Core.ErrorHandling;
using Game;
using Game.GlobalMode.Behaviour.Controllers;
using Game.GlobalMode.Visual.Fleets;
using SA.Common.SharedProviders.Reporter;
using UI.NScreens.NGlobalMapScreen.Widgets;
using UnityEngine;
using QUATELOR;
using QUATELOR.Navigation;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace UI.NScreens.NGlobalMapScreen
{
    // Token: 0x0200077B RID: 1915
    public sealed class InputSignalsHandler : MonoBehaviour
    {
        // Token: 0x060028B1 RID: 10417 RVA: 0x0004D9DC File Offset: 0x0004BBDC
        public void Init(ModeController controller)
        {
            this._controller = controller;
            this._popupController = this._controller.PopupController;
            // The camera comes from this object's parent, so the handler must sit directly under a
            // Camera.
            this.Camera = base.transform.parent.GetComponent<Camera>();
            this.delayedAction = null;
        }

        public Camera Camera { get; private set; }

        // Token: 0x060028B2 RID: 10418 RVA: 0x0004DA30 File Offset: 0x0004BC30
        public void BackKeyPresed()
        {
            // Back closes an open popup first; only with no popup does it leave for the local map.
            if (this._popupController.IsPopupShown())
            {
                bool closeSendWindow = true;
                this._popupController.HideEntityMenu(closeSendWindow);
                return;
            }

            MainApplication.Instance.GetScene<GameSceneManager>().ActivateLocalMapMode(true, true);
        }

        // Token: 0x060028B3 RID: 10419 RVA: 0x0004DA6B File Offset: 0x0004BC6B
        public void PlainCellPressed()
        {
            this._popupController.HideEntityMenu(false);
        }

        // Token: 0x060028B6 RID: 10422 RVA: 0x0004DA8C File Offset: 0x0004BC8C
        public void FleetLinePressed(FleetLine fleetLine)
        {
            ClientActionsReporter.ReportFlightTapped(fleetLine);
            // The camera is focused before the popup is shown.
            this._controller.ViewportController.FocusOnFleetLine(new ManualFlightTargetSource(fleetLine.Flight,
                fleetLine, this._controller.FleetLineController));
            this._popupController.ShowForFleetLine(fleetLine, false);
        }

        // Token: 0x060028B7 RID: 10423 RVA: 0x0004DAE0 File Offset: 0x0004BCE0
        public void EntityPressed(PlanetId planetId)
        {
            this._popupController.HideEntityMenu(false);
            SharedActionsReporter.Instance.Get()
                .ReportCommon(ReportedUserActionType.SelectMapItem, planetId.ToStringEx());
            MainApplication.Instance.Analytics.Input.TapMapEntity();
            MainApplication.Instance.QUATELORSystem.UIEvents.OnPlanetTapped(planetId);
            // In tutorial mode the camera also animates to the tapped planet.
            if (Client.Wrappers.Tutorial.TutorialHelper.IsInTutorialMode)
            {
                this._controller.ViewportController.AnimateToPlanetId(planetId);
            }

            QUATELORSystem quatelorSystem = QUATELORSystem.Instance;
            if (quatelorSystem != null)
            {
                UINavigationSystem navigationSystem = quatelorSystem.NavigationSystem;
                if (navigationSystem != null)
                {
                    navigationSystem.CheckPlanetRoute(planetId);
                }
            }

            // The popup opens in LateUpdate, after the hide above and this frame's other updates;
            // a later press in the same frame replaces the pending one.
            this.delayedAction = delegate()
            {
                bool showSendWindow = false;
                bool onlyCenter = true;
                this._popupController.ShowForEntity(planetId, showSendWindow, onlyCenter);
            };
        }

        // Token: 0x060028B8 RID: 10424 RVA: 0x0004DBD9 File Offset: 0x0004BDD9
        private void LateUpdate()
        {
            this.ProcessDelayedAction();
        }

        // Token: 0x060028B9 RID: 10425 RVA: 0x0004DBE1 File Offset: 0x0004BDE1
        private void ProcessDelayedAction()
        {
            // The action is cleared after it runs, so it fires once; an exception inside it leaves
            // it set for the next frame.
            if (this.delayedAction != null)
            {
                this.delayedAction();
                this.delayedAction = null;
            }
        }

        // Token: 0x060028BA RID: 10426 RVA: 0x0004DC00 File Offset: 0x0004BE00
        private void OnDisable()
        {
            // Disabling drops any pending popup so that it is not shown once the handler is
            // re-enabled.
            this.delayedAction = null;
        }

        // Token: 0x0400255F RID: 9567
        private ModeController _controller;

        // Token: 0x04002560 RID: 9568
        private PopupController _popupController;

        // Token: 0x04002561 RID: 9569
        private Action delayedAction;
    }
}
