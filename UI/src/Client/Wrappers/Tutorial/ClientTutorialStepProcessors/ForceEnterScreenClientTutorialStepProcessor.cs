/*
 * Shows the screen named by the step's TargetID and completes the step. The Report screen is
 * special: it opens a fake report for the step's quest instead.
 */
using System;
using UI.Helpers;
using Core.ErrorHandling;
using QUATELOR.Screens;
using SA.Shared.Logic.Modules.UserLogic.Tutorial;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors;

namespace Client.Wrappers.Tutorial.ClientTutorialStepProcessors
{
    public class ForceEnterScreenClientTutorialStepProcessor : ClientBaseTutorialStepProcessor
    {
        public ForceEnterScreenClientTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler)
        {
        }

        public override void Execute(TutorialStep step)
        {
            base.Execute(step);
            ScreenType screenType;
            try
            {
                // Enum.Parse fails on a name that is not a ScreenType member; the error is passed
                // to HandleError and the step is not triggered.
                screenType = (ScreenType)Enum.Parse(typeof(ScreenType), ((ForceEnterScreenTutorialStep)step).TargetID);
            }
            catch (Exception e)
            {
                HandleError(e.Message);
                return;
            }

            switch (screenType)
            {
                // The Report case uses the step's QuestId to pick the fake report rather than
                // opening the plain screen.
                case ScreenType.Report:
                    ShowUIScreen.ShowFakeReportScreen(((ForceEnterScreenTutorialStep)step).QuestId);
                    break;
                default:
                    QUATELOR.QUATELORSystem.Instance.ShowScreen(screenType);
                    break;
            }

            OnStepTriggered();
        }
    }
}
