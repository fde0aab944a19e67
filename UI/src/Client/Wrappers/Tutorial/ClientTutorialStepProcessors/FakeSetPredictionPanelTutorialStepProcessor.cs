/*
 * Plays a fake flight prediction on the fleet-send screen. Execute feeds the prediction widget a 5
 * second interval starting from shared time and starts a coroutine. The coroutine polls that time
 * each frame until the end. The widget is then filled from a scripted fake battle report and the
 * step completes.
 */
using System.Collections;
using UI.NScreens.NFleetSendScreen;
using QUATELOR;
using QUATELOR.Screens;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.UserLogic.Tutorial;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.UserLogic;

namespace Client.Wrappers.Tutorial.ClientTutorialStepProcessors
{
    public class FakeSetPredictionPanelTutorialStepProcessor : ClientBaseTutorialStepProcessor
    {
        public FakeSetPredictionPanelTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler)
        {
        }

        public override void Execute(TutorialStep step)
        {
            base.Execute(step);

            NSendFleetScreen fleetSend = (NSendFleetScreen)QUATELORSystem.Instance.FindOrCreateScreen(ScreenType.FleetSend);
            var startTime = SharedTime.Instance.Now;
            // The end time is also what the coroutine waits for, so the widget animation and the
            // step delay share one 5 second span.
            var endTime = startTime.AddSeconds(5f);
            fleetSend.PredictionWidget.UpdateFakeFlightValue(startTime, endTime);
            GameClient.Instance.HelperBehaviour.StartCoroutine(WaitForTime(endTime));
        }

        private IEnumerator WaitForTime(System.DateTime timeEnded)
        {
            // Compares against shared time rather than frame time, so the wait follows
            // SharedTime.Instance.Now.
            while (timeEnded > SharedTime.Instance.Now)
            {
                yield return null;
            }

            DelayedExecute();
        }

        private void DelayedExecute()
        {
            // The screen is looked up again instead of kept from Execute, so this uses whichever
            // fleet-send screen exists after the wait.
            NSendFleetScreen fleetSend = (NSendFleetScreen)QUATELORSystem.Instance.FindOrCreateScreen(ScreenType.FleetSend);

            // The same list instance is given to the report's attacker and to the widget: 27
            // LightFighters at efficiency 78.
            var unitInfos = new System.Collections.Generic.List<UnitInfo>() { new UnitInfo() { Id = "LightFighter", Count = 27 } };
            FakeBattleReport fakeReport = new FakeBattleReport
            {
                Attacker =
                {
                    Efficiency = 78,
                    StartUnits = unitInfos
                }
            };
            fleetSend.PredictionWidget.SetDataFromFakeReport(fakeReport, unitInfos);

            OnStepTriggered();
        }
    }
}
