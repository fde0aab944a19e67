/*
 * Waits for the reward of one particular quest to be claimed. Execute registers this processor
 * with the quest change events container for the QuestRewardClaimed type only, the container calls
 * Check, and Release unregisters it. Execute makes no check of current quest state, so only a
 * claim that happens after subscribing triggers the step.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors
{
    public class QuestClaimedTutorialStepProcessor : MilestoneTutorialStepProcessor, Quests.IQuestChangeEventHandler, Quests.IQuestEventHandler
    {
        private Tutorial.TutorialStepDerived.QuestClaimedTutorialStep _questClaimedTutorialStep;

        public QuestClaimedTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler)
        {
        }

        public override void Execute(Tutorial.TutorialStep step)
        {
            base.Execute(step);

            _questClaimedTutorialStep = (Tutorial.TutorialStepDerived.QuestClaimedTutorialStep)step;

            TutorialSystem.User.Quests.ChangeEventsContainer.Subscribe(Quests.QuestEventType.QuestRewardClaimed, this);
        }

        public override void Release()
        {
            TutorialSystem.User.Quests.ChangeEventsContainer.Unsubscribe(Quests.QuestEventType.QuestRewardClaimed, this);
            base.Release();
        }

        public void Check(QuestUserEventArgs eventArgs)
        {
            // The direct cast throws InvalidCastException if the args are of another type.
            var args = (QuestStateChangedEventArgs)eventArgs;
            // Quests are matched by StringId against the step's TargetID, and claims of any other
            // quest are ignored.
            if (args.Quest.StringId != _questClaimedTutorialStep.TargetID)
                return;

            _questClaimedTutorialStep = null;
            OnStepTriggered();
        }
    }
}
