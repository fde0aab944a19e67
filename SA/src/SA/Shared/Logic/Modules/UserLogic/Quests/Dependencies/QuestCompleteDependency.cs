/*
 * Quest dependency met once user.Quests reports the quest with id TargetId as completed. Its event
 * key pairs QuestCompleted with a TargetIntIdKey for that id, which is the same key
 * SequenceCompleteDependency builds for an equal id, so both kinds share one key when their ids
 * match.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies.Abstract;
using SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies.Events;
using SA.Shared.Logic.Transferable.Quests;
using SA.Shared.Logic.Transferable.Quests.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies
{
    public sealed class QuestCompleteDependency : 
        QuestDependency<QuestCompleteDependencyInfo>,
        ITargetIdQuestDependency<int>
    {
        private readonly int _targetId;
        private readonly QuestDependencyEventKey _dependencyEventKey;

        public QuestCompleteDependency(QuestCompleteDependencyInfo dependencyInfo)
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
            // Checks only the completed state; unlike QuestRewardedDependency, it does not require
            // the quest to be gone from the user's quest list.
            return user.Quests.IsQuestCompleted(TargetId);
        }

        public override QuestCompleteDependencyInfo ToInfoT()
        {
            return new QuestCompleteDependencyInfo
            {
                TargetId = _targetId,
            };
        }
    }
}
