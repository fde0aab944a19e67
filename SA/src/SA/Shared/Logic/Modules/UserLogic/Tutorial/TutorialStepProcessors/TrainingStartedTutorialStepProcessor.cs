/*
 * Completes a milestone tutorial step when a production-start quest for a given target finishes.
 * Execute calls SubscribeToQuest, which looks for a StartProduction quest and hooks its OnFinish
 * event. If none exists yet, it registers itself on QuestsStartedEvent to try again whenever
 * quests start. The found quest is kept so Release can unhook it along with the retry handler.
 */
using System;
using System.Collections.Generic;

namespace SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors
{
    public class TrainingStartedTutorialStepProcessor : MilestoneTutorialStepProcessor
    {
        private Tutorial.TutorialStepDerived.TrainingStartedTutorialStep _trainingStartedTutorialStep;
        private Quests.UserQuest _startProductionQuest;

        public TrainingStartedTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler)
        {
        }

        public override void Execute(Tutorial.TutorialStep step)
        {
            base.Execute(step);

            _trainingStartedTutorialStep = (Tutorial.TutorialStepDerived.TrainingStartedTutorialStep)step;
            SubscribeToQuest();
        }

        /// <summary>
        /// Serves both as a direct call and as the QuestsStartedEvent handler; the startedQuests
        /// list is not read, and every call searches the quest system anew.
        /// </summary>
        private void SubscribeToQuest(IList<Quests.UserQuest> startedQuests = null)
        {
            var questSystem = TutorialSystem.User.Quests;
            // Detaching first means the retry handler stays registered only while no matching
            // quest has been found, and never twice.
            questSystem.QuestsStartedEvent -= SubscribeToQuest;

            var startProductionQuest = questSystem.FindQuest(q => q.Type == Quests.QuestActionType.StartProduction);
            if (startProductionQuest != null)
            {
                _startProductionQuest = startProductionQuest;

                startProductionQuest.OnFinish -= OnStepTriggered;
                startProductionQuest.OnFinish += OnStepTriggered;
            }
            else
                questSystem.QuestsStartedEvent += SubscribeToQuest;
        }

        private void OnStepTriggered(Quests.UserQuest userQuest)
        {
            // A finished quest that is not a StartProductionUserQuest, or whose TargetId differs
            // from the step's TargetID, is ignored.
            if (!(userQuest is Quests.Quests.StartProductionUserQuest startProductionQuest) || startProductionQuest.TargetId != _trainingStartedTutorialStep.TargetID)
                return;

            _trainingStartedTutorialStep = null;
            base.OnStepTriggered();
        }

        public override void Release()
        {
            // The quest field is null when no quest was ever found, so the guard skips the unhook;
            // clearing it afterwards drops the reference to the quest.
            if (_startProductionQuest != null)
                _startProductionQuest.OnFinish -= OnStepTriggered;
            _startProductionQuest = null;
            TutorialSystem.User.Quests.QuestsStartedEvent -= SubscribeToQuest;

            base.Release();
        }
    }
}
