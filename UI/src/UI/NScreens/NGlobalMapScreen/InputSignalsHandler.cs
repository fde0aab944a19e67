/*
 * Carries out map input signals against the mode controller's popup and viewport controllers. Init
 * must run before any signal, since it stores the controller, its popup controller and the camera
 * on the parent object. Entity presses hide the menu, report and check routing at once, but
 * showing the entity popup is deferred to LateUpdate, where one pending action runs and is
 * cleared.
 */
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
    public sealed class InputSignalsHandler : MonoBehaviour
    {
        public void Init(ModeController controller)
        {
            this._controller = controller;
            this._popupController = this._controller.PopupController;
            this.Camera = base.transform.parent.GetComponent<Camera>();
            this.delayedAction = null;
        }

        public Camera Camera { get; private set; }

        /// <summary>
        /// An open popup is closed together with the send window; otherwise the back key switches
        /// to local map mode.
        /// </summary>
        public void BackKeyPresed()
        {
            if (this._popupController.IsPopupShown())
            {
                bool closeSendWindow = true;
                this._popupController.HideEntityMenu(closeSendWindow);
                return;
            }

            MainApplication.Instance.GetScene<GameSceneManager>().ActivateLocalMapMode(true, true);
        }

        public void PlainCellPressed()
        {
            this._popupController.HideEntityMenu(false);
        }

        /// <summary>
        /// Unlike entity presses, the fleet popup is shown immediately, after the viewport focuses
        /// on the flight.
        /// </summary>
        public void FleetLinePressed(FleetLine fleetLine)
        {
            ClientActionsReporter.ReportFlightTapped(fleetLine);
            this._controller.ViewportController.FocusOnFleetLine(new ManualFlightTargetSource(fleetLine.Flight,
                fleetLine, this._controller.FleetLineController));
            this._popupController.ShowForFleetLine(fleetLine, false);
        }

        public void EntityPressed(PlanetId planetId)
        {
            this._popupController.HideEntityMenu(false);
            SharedActionsReporter.Instance.Get()
                .ReportCommon(ReportedUserActionType.SelectMapItem, planetId.ToStringEx());
            MainApplication.Instance.Analytics.Input.TapMapEntity();
            MainApplication.Instance.QUATELORSystem.UIEvents.OnPlanetTapped(planetId);
            // In tutorial mode the viewport also animates to the planet.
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

            // Only the last pending action is kept, so several presses in one frame show the popup
            // for the last planet only; it runs in LateUpdate, after all of this frame's Update
            // calls.
            this.delayedAction = delegate()
            {
                bool showSendWindow = false;
                bool onlyCenter = true;
                this._popupController.ShowForEntity(planetId, showSendWindow, onlyCenter);
            };
        }

        private void LateUpdate()
        {
            this.ProcessDelayedAction();
        }

        private void ProcessDelayedAction()
        {
            if (this.delayedAction != null)
            {
                this.delayedAction();
                this.delayedAction = null;
            }
        }

        /// <summary>
        /// Drops a pending popup so it cannot show once the component is enabled again.
        /// </summary>
        private void OnDisable()
        {
            this.delayedAction = null;
        }

        private ModeController _controller;

        private PopupController _popupController;

        private Action delayedAction;
    }
}
