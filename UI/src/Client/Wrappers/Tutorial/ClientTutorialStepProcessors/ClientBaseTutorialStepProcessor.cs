/*
 * Base for the client-side tutorial step processors. Execute only stores the step. OnStepTriggered
 * sends the step's statistics funnel event before handing on to the shared base. Release reports
 * the step to the funnel, analytics, Facebook app events and the log service before the base
 * release. IsSimulated is set by Simulate and cleared on Release, marking a step that was driven
 * by code.
 */
using Core;
using Core.Statistics;
using Facebook.Unity;
using MelveLia.UnityLogClient;
using SA.Shared.Logic.Modules.UserLogic.Tutorial;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors;
using System.Collections.Generic;

namespace Client.Wrappers.Tutorial.ClientTutorialStepProcessors
{
    public class ClientBaseTutorialStepProcessor : BaseTutorialStepProcessor
    {
        public bool IsSimulated;

        public ClientBaseTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler) {}

        public override void Execute(TutorialStep step)
        {
            Step = step;
        }

        protected override void OnStepTriggered()
        {
            if (Step != null)
                StatisticsHelper.SendFunnel(Step.Statistics);

            base.OnStepTriggered();
        }

        public virtual void Simulate()
        {
            IsSimulated = true;
        }

        public override void Release()
        {
            if (Step != null)
            {
                TutorialHelper.CurStep = Step.Statistics;
                StatisticsHelper.SendFunnel(Step.Statistics);
                MainApplication.Instance.Analytics.LogTutor(Step.Statistics.ToString());

                // The Facebook event is skipped when the SDK is not initialized, but the other
                // reports are still sent.
                if (FB.IsInitialized)
                    FB.LogAppEvent("Tutorial", null, new Dictionary<string, object>() { { "Step", Step.Statistics.ToString() } });

                LogManager.SendCustomLogMessage("Tutorial", "Step", Step.Statistics.ToString());
            }

            IsSimulated = false;
            base.Release();
        }
    }
}
