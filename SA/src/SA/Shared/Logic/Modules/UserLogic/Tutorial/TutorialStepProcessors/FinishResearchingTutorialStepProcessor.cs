/*
 * Completes a milestone tutorial step once a given technology reaches a required research level.
 * Execute first compares the stored technology level with the step's Level and finishes
 * immediately when it is met. Only otherwise does it attach to the research-complete warning
 * event, whose handler checks id and level before passing to the base trigger handling. Release
 * detaches the handler.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors
{
    public class FinishResearchingTutorialStepProcessor : MilestoneTutorialStepProcessor
    {
        private Tutorial.TutorialStepDerived.FinishResearchingTutorialStep _finishResearchingTutorialStep;

        public FinishResearchingTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler)
        {
        }

        public override void Execute(Tutorial.TutorialStep step)
        {
            base.Execute(step);

            _finishResearchingTutorialStep = (Tutorial.TutorialStepDerived.FinishResearchingTutorialStep)step;

            var researchLevel = TutorialSystem.User.Technologies.GetTechnologyLevel(_finishResearchingTutorialStep.TargetID);
            // No handler is attached yet at this point, so finishing here returns before any
            // subscription is made.
            if (researchLevel >= _finishResearchingTutorialStep.Level)
            {
                Finish();
                return;
            }

            TutorialSystem.User.Context.LocalMapWarnings.ResearchCompleteEvent -= OnStepTriggered;
            TutorialSystem.User.Context.LocalMapWarnings.ResearchCompleteEvent += OnStepTriggered;
        }

        private void OnStepTriggered(User user, UserLogic.Technologies.Research research)
        {
            // Events for other technologies, or for a level below the step's Level, leave the step
            // waiting.
            if (research.Id != _finishResearchingTutorialStep.TargetID || research.Level < _finishResearchingTutorialStep.Level)
                return;

            _finishResearchingTutorialStep = null;
            base.OnStepTriggered();
        }

        public override void Release()
        {
            TutorialSystem.User.Context.LocalMapWarnings.ResearchCompleteEvent -= OnStepTriggered;
            base.Release();
        }
    }
}
