/*
 * Completes a milestone tutorial step once research of a given technology toward a required level
 * has begun. Execute looks up the research entry and finishes immediately when it exists at Level
 * − 1 or higher. Otherwise it attaches one handler to both the research-start and
 * research-complete warning events, which forwards to a shared check with the same threshold.
 * Release detaches from both events.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors
{
    public class StartResearchingTutorialStepProcessor : MilestoneTutorialStepProcessor
    {
        private Tutorial.TutorialStepDerived.StartResearchingTutorialStep _startResearchingTutorialStep;

        public StartResearchingTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler)
        {
        }

        public override void Execute(Tutorial.TutorialStep step)
        {
            base.Execute(step);

            _startResearchingTutorialStep = (Tutorial.TutorialStepDerived.StartResearchingTutorialStep)step;

            var research = TutorialSystem.User.Technologies.GetResearch(_startResearchingTutorialStep.TargetID);
            // The inner if has no braces of its own, so when GetResearch returns null the level
            // test is skipped and the code falls through to subscribing.
            if(research != null)
            if (research.Level >= _startResearchingTutorialStep.Level 
                || research.Level == _startResearchingTutorialStep.Level - 1)
            {
                Finish();
                return;
            }

            TutorialSystem.User.Context.LocalMapWarnings.ResearchStartEvent -= OnStepTriggered;
            TutorialSystem.User.Context.LocalMapWarnings.ResearchCompleteEvent -= OnStepTriggered;
            
            TutorialSystem.User.Context.LocalMapWarnings.ResearchStartEvent += OnStepTriggered;
            TutorialSystem.User.Context.LocalMapWarnings.ResearchCompleteEvent += OnStepTriggered;
        }

        private void OnStepTriggered(User user, UserLogic.Technologies.Research research)
        {
            OnStepTriggered(research);
        }

        private void OnStepTriggered(UserLogic.Technologies.Research research)
        {
            // Example: with step Level 2, research reported at level 1 or above passes, while
            // level 0 returns and the step keeps waiting.
            if (research.Id != _startResearchingTutorialStep.TargetID || research.Level < _startResearchingTutorialStep.Level - 1)
                return;

            _startResearchingTutorialStep = null;
            base.OnStepTriggered();
        }

        public override void Release()
        {
            TutorialSystem.User.Context.LocalMapWarnings.ResearchStartEvent -= OnStepTriggered;
            TutorialSystem.User.Context.LocalMapWarnings.ResearchCompleteEvent -= OnStepTriggered;
            base.Release();
        }
    }
}
