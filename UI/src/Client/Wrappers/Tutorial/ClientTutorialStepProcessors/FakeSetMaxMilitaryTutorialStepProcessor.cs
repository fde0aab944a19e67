/*
 * Drives the fleet-send screen for a tutorial step. One frame after Execute, it sets the send
 * slider to maximum. It then rewires the Send button so it only opens the global map, clears the
 * spy button's handlers and completes the step immediately. The screen reference is cached so the
 * Send handler can clear itself.
 */
using System;
using System.Collections;
using UI.NScreens.NFleetSendScreen;
using Core.Utilities;
using Core.Utilities.Extensions;
using QUATELOR;
using QUATELOR.Screens;
using SA.Shared.Logic.Modules.UserLogic.Tutorial;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors;

namespace Client.Wrappers.Tutorial.ClientTutorialStepProcessors
{
    public class FakeSetMaxMilitaryTutorialStepProcessor : ClientBaseTutorialStepProcessor
    {
        public FakeSetMaxMilitaryTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler)
        {
        }

        private NSendFleetScreen _cachedFleetSend;

        public override void Execute(TutorialStep step)
        {
            base.Execute(step);
            // Work is deferred by one frame on the shared helper behaviour before touching the
            // screen.
            GameClient.Instance.HelperBehaviour.StartCoroutine(WaitForFrame());
        }

        private IEnumerator WaitForFrame()
        {
            yield return null;
            DelayedExecute();
        }

        private void DelayedExecute()
        {
            _cachedFleetSend = (NSendFleetScreen)QUATELORSystem.Instance.FindOrCreateScreen(ScreenType.FleetSend);

            _cachedFleetSend.SetSliderToMax();
            // Clearing first removes the button's existing handlers, so pressing Send no longer
            // does what it normally does and only opens the global map.
            _cachedFleetSend.SendBtn.onClick.Clear();
            _cachedFleetSend.SendBtn.onClick.AddIfNotPresent(ShowGlobalMap);

            var spyButton = _cachedFleetSend.PredictionWidget.SendSpyButton;
            // A new empty handler list is assigned, leaving the spy button with no click action.
            spyButton.onClick = new System.Collections.Generic.List<EventDelegate>();
            
            // The step completes as soon as the screen is configured; it does not wait for the
            // player to press Send.
            OnStepTriggered();
        }

        private void ShowGlobalMap()
        {
            // The handler removes itself, so only the first press opens the global map this way.
            _cachedFleetSend.SendBtn.onClick.Clear();
            QUATELORSystem.Instance.ShowScreen(ScreenType.GlobalMap);
        }

        public override void CleanupOnTutorialFinish()
        {
            try
            {
                _cachedFleetSend = null;
            }
            catch (Exception e)
            {
                uLogger.Log("Cleanup error: " + e);
            }

            base.CleanupOnTutorialFinish();
        }
    }
}
