/*
 * Adds tutorial tags to the report screen if it is the current screen, then completes the step.
 */
using QUATELOR;
using UnityEngine.Scripting;
using SA.Shared.Logic.Modules.UserLogic.Tutorial;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived;
using UI.NScreens;
using UnityEngine;
using Core.ErrorHandling;

namespace Client.Wrappers.Tutorial.ClientTutorialStepProcessors
{

	public class ReportScrollTutorialStepProcessor : ClientBaseTutorialStepProcessor
    {
        public ReportScrollTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler)
        {
        }

        public override void Execute(TutorialStep step)
        {
            base.Execute(step);
            // The cast yields null when the current screen is not a ReportScreen, and then no tags
            // are added; the step still completes.
            var reportScreen = QUATELORSystem.Instance.CurrentScreen as ReportScreen;
            if (reportScreen != null)
            {
                reportScreen.AddTutorialTags();
            }
            OnStepTriggered();
        }
    }
}
