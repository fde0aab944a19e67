/*
 * Base for milestone tutorial steps, where finishing releases the processor and then notifies the
 * tutorial system.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors
{
    public abstract class MilestoneTutorialStepProcessor : BaseTutorialStepProcessor
    {
        protected MilestoneTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler)
            : base(tutorialSystem, errorsHandler)
        {
        }

        public override void Finish()
        {
            // Release runs first, so subclass overrides detach their handlers before the milestone
            // is reported.
            Release();
            TutorialSystem.OnMilestoneFinished();
        }
    }
}
