/*
 * Guides the player to a target screen named by the step's TargetID. Execute parses the name into
 * a ScreenType and completes at once if that screen is already current. Otherwise it highlights
 * the navigation button that leads there, once routes are ready. Each screen shown afterwards goes
 * through the OnShow handler, which restarts Execute for a wrong screen or completes the step,
 * first waiting for the quest list to become ready. Release removes the subscriptions and lowers
 * the HUD flag.
 */
using Core;
using Core.Utilities.Other;
using Game.LocalMode.Helpers;
using QUATELOR;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Modules.UserLogic.Tutorial;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors;
using System;
using UI.Helpers;
using UI.NScreens.NLocalMapScreen;
using UI.NScreens.NQuestListScreen;
using UnityEngine;
using Debug = UnityEngine.Debug;
using QUATELORScreen = QUATELOR.Screens.QUATELORScreen;
using ScreenType = QUATELOR.Screens.ScreenType;

namespace Client.Wrappers.Tutorial.ClientTutorialStepProcessors
{
    public class EnterScreenClientTutorialStepProcessor : ClientBaseTutorialStepProcessor
    {
        /// <summary>
        /// Set in Execute and cleared to null when the step completes; Simulate and the routing
        /// handler read its ExtraID and StringIDs.
        /// </summary>
        private EnterScreenTutorialStep _enterScreenTutorialStep;

        private ScreenType _screenType;

        public EnterScreenClientTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler) {}

        public override void Execute(TutorialStep step)
        {
            // Deleting before subscribing keeps a single OnShow subscription, even when Execute
            // runs again from OnStepTriggered for a wrong screen.
            QUATELORSystem.Instance.OnShow.Del(OnStepTriggered);
            QUATELORSystem.Instance.OnShow.Subscribe(OnStepTriggered);

            base.Execute(step);
            // Raised for the duration of the step; Release sets it back to false.
            LocalMapModeHelper.IgnoreHideHud = true;
            _enterScreenTutorialStep = (EnterScreenTutorialStep)step;

            try
            {
                // An unknown name makes Enum.Parse throw. The message goes to HandleError and no
                // routing is attempted, but the OnShow subscription stays until Release.
                _screenType = (ScreenType)Enum.Parse(typeof(ScreenType), _enterScreenTutorialStep.TargetID);
            }
            catch (Exception ex)
            {
                HandleError(ex.Message);
                return;
            }


            // Already on the target screen: the step completes through the parameterless base
            // handler, which sends the funnel event, without waiting for OnShow.
            if (_screenType == QUATELORSystem.Instance.CurrentScreen.ScreenType)
            {
                _enterScreenTutorialStep = null;
                base.OnStepTriggered();
                return;
            }

            // If routes are not ready yet, OnRoutingFinished runs later from OnRoutesReady;
            // delete-then-subscribe avoids a duplicate handler.
            if (QUATELORSystem.Instance.IsRoutesReady)
                OnRoutingFinished();
            else
            {
                QUATELORSystem.Instance.OnRoutesReady.Del(OnRoutingFinished);
                QUATELORSystem.Instance.OnRoutesReady.Subscribe(OnRoutingFinished);

            }
        }

        public override void Simulate()
        {
            base.Simulate();

            // Technologies and FleetConstruction are both reached by pressing the focused
            // building's first function button, chosen by its specialization.
            switch (_screenType)
            {
                case ScreenType.Building:
                    ShowUIScreen.ShowBuildingConstructionScreen(TutorialHelper.FocusedBuildingId);
                    break;
                case ScreenType.Technologies:
                case ScreenType.FleetConstruction:
                    Building building = GameClient.Instance.User.Planets.Planet.GetBuilding(TutorialHelper.FocusedBuildingId);
                    BuildingUIHelper.ButtonFunctionOnePressed(building.Params.Specialization);
                    break;
                case ScreenType.Technology:
                    ShowUIScreen.ShowTechnologyScreen(_enterScreenTutorialStep.ExtraID);
                    break;
                case ScreenType.Base:
                case ScreenType.GlobalMap:
                    Core.MainApplication.Instance.QUATELORSystem.HeaderWidget.HomeButton.SendMessage("ImplementClick");
                    break;
                default:
                    Debug.LogWarning($"<color=red>[TUTORIAL]</color> Ooops, no simulate actions for {_screenType}");
                    break;
            }
        }

        /// <summary>
        /// Runs the highlighting through SafeInvokers.Safe, both for the direct call from Execute
        /// and for the OnRoutesReady event.
        /// </summary>
        private void OnRoutingFinished()
        {
            SafeInvokers.Safe(OnRoutingFinishedInternal);
        }

        private void OnRoutingFinishedInternal()
        {
            // The screen may have changed while routes were loading; if it is now the target, the
            // routes handler is dropped and the step completes.
            if (_screenType == QUATELORSystem.Instance.CurrentScreen.ScreenType)
            {
                QUATELORSystem.Instance.OnRoutesReady.Del(OnRoutingFinished);
                _enterScreenTutorialStep = null;
                base.OnStepTriggered();
                return;
            }

            // Building, Technologies and FleetConstruction targets are reached from buttons on the
            // local map building HUD, so those buttons are highlighted; every other target uses
            // the routing button.
            switch (_screenType)
            {
                case ScreenType.Building:
                    TutorialHelper.EnterTutorialMode(LocalMapModeHelper.BuildingHud.ButtonBuildUpgrade.gameObject, _enterScreenTutorialStep.StringIDs, true);
                    break;
                case ScreenType.Technologies:
                case ScreenType.FleetConstruction:

                    //Activate button in hud
                    if (LocalMapModeHelper.BuildingHud == null || LocalMapModeHelper.BuildingHud.ButtonFunctionOne == null || _enterScreenTutorialStep == null || _enterScreenTutorialStep.StringIDs == null)
                    {
                        // If the HUD, its button or the step text is missing, the method only logs
                        // and returns, without entering tutorial mode.
                        uLogger.Log("Warning! This was not supposed to happen!");
                        return;
                    }
                    TutorialHelper.EnterTutorialMode(LocalMapModeHelper.BuildingHud.ButtonFunctionOne.gameObject, _enterScreenTutorialStep.StringIDs, true);
                    break;
                default:
                    // The route lookup uses the type plus ExtraID. If no button comes back, the
                    // back-route button is highlighted instead, and go stays null if neither
                    // exists.
                    QUATELOR.Screens.ScreenWithExtraInfo screenWithExtraInfo = new QUATELOR.Screens.ScreenWithExtraInfo(_screenType, _enterScreenTutorialStep.ExtraID);
                    UIButton button = QUATELORSystem.Instance.GetRoute(screenWithExtraInfo, true);
                    GameObject go = button?.gameObject;
                    go = go ?? QUATELORSystem.BackRouteBtn?.gameObject;

                    TutorialHelper.EnterTutorialMode(go, _enterScreenTutorialStep.StringIDs, true);
                    break;
            }
        }

        /// <summary>
        /// Handles every OnShow. A screen other than the target reruns Execute with the same step,
        /// which routes again from the new screen.
        /// </summary>
        private void OnStepTriggered(QUATELORScreen screen, QUATELOR.Screens.AbstractScreenParameters screenParams)
        {
            // Compares against the raw TargetID string, so a name that failed to parse in Execute
            // never matches here.
            if (screen.ScreenType.ToString() != _enterScreenTutorialStep.TargetID)
            {
                Execute(_enterScreenTutorialStep);
                return;
            }

            switch (screen.ScreenType)
            {
                case ScreenType.Quests:

                    //Quests screen is not ready immediately, so we have to wait when it is ready
                    NQuestListScreen questListScreen = (NQuestListScreen)screen;

                    //Checks if screen is in "Ready" state and wait for it if not.
                    if (!questListScreen.IsReady)
                    {
                        QUATELORSystem.Instance.CurrentScreen.Refreshed -= WaitForScreenToBeReady;
                        QUATELORSystem.Instance.CurrentScreen.Refreshed += WaitForScreenToBeReady;
                    }
                    else
                        WaitForScreenToBeReady();

                    break;
                default:
                    WaitForScreenToBeReady();

                    break;
            }
        }

        /// <summary>
        /// Completes the step, then unsubscribes from Refreshed; the unsubscribe does nothing when
        /// this was called directly rather than from the event.
        /// </summary>
        private void WaitForScreenToBeReady()
        {
            _enterScreenTutorialStep = null;
            base.OnStepTriggered();
            QUATELORSystem.Instance.CurrentScreen.Refreshed -= WaitForScreenToBeReady;
        }

        public override void Release()
        {
            // Removing the Refreshed handler here covers a quest list that never became ready
            // before the step ended.
            QUATELORSystem.Instance.CurrentScreen.Refreshed -= WaitForScreenToBeReady;
            LocalMapModeHelper.IgnoreHideHud = false;
            QUATELORSystem.Instance.OnRoutesReady.Del(OnRoutingFinished);
            QUATELORSystem.Instance.OnShow.Del(OnStepTriggered);
            base.Release();
        }
    }
}
