/*
 * Quest dependency met once the tutorial sequence with id TargetId is finished and any quest that
 * shares that id is complete. QuestDependency.Create matches this info by its class before it
 * reads the info's Type, so this dependency is chosen ahead of the Type switch. It listens on the
 * QuestCompleted event with a TargetIntIdKey, the same key a QuestCompleteDependency for that id
 * uses.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies.Abstract;
using SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies.Events;
using SA.Shared.Logic.Transferable.Quests;
using SA.Shared.Logic.Transferable.Quests.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies
{
    public sealed class SequenceCompleteDependency : 
        QuestDependency<SequenceCompleteDependencyInfo>,
        ITargetIdQuestDependency<int>
    {
        private readonly int _targetId;
        private readonly QuestDependencyEventKey _dependencyEventKey;

        public SequenceCompleteDependency(SequenceCompleteDependencyInfo dependencyInfo)
        {
            if (dependencyInfo == null)
            {
                throw new ArgumentNullException(nameof(dependencyInfo));
            }

            _targetId = dependencyInfo.TargetId;

            _dependencyEventKey = new QuestDependencyEventKey(QuestEventType.QuestCompleted, 
                new TargetIntIdKey(TargetId));
        }

        public int TargetId => _targetId;

        public override QuestDependencyEventKey DependencyEventKey => _dependencyEventKey;

        public override bool IsComplete(User user)
        {
            if (!user.TutorialSystem.CompletedSequenceIDs.Contains(TargetId))
            {
                return false;
            }

            // Sequence may not have a quest
            UserQuest quest = user.Quests.FindQuest(q => q.Id == TargetId);

            // A sequence without a quest passes on the sequence check alone, while one that has a
            // quest also needs that quest to report IsComplete.
            return quest == null || quest.IsComplete;
        }

        public override SequenceCompleteDependencyInfo ToInfoT()
        {
            return new SequenceCompleteDependencyInfo
            {
                TargetId = _targetId,
            };
        }
    }
}
