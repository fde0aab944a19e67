/*
 * Quest dependency met after the quest with id TargetId is completed and no longer found among the
 * user's quests, keyed on the QuestRewardClaimed event for that id. It is built only from its info
 * object and can be turned back into one with ToInfoT.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies.Abstract;
using SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies.Events;
using SA.Shared.Logic.Transferable.Quests;
using SA.Shared.Logic.Transferable.Quests.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies
{
    public sealed class QuestRewardedDependency : 
        QuestDependency<QuestRewardedDependencyInfo>,
        ITargetIdQuestDependency<int>
    {
        private readonly int _targetId;
        private readonly QuestDependencyEventKey _dependencyEventKey;

        public QuestRewardedDependency(QuestRewardedDependencyInfo dependencyInfo)
        {
            if (dependencyInfo == null)
            {
                throw new ArgumentNullException(nameof(dependencyInfo));
            }

            _targetId = dependencyInfo.TargetId;

            _dependencyEventKey = new QuestDependencyEventKey(QuestEventType.QuestRewardClaimed,
                new TargetIntIdKey(TargetId));
        }

        public int TargetId => _targetId;

        public override QuestDependencyEventKey DependencyEventKey => _dependencyEventKey;

        public override bool IsComplete(User user)
        {
            // Both conditions are needed: a completed quest that FindQuest still returns does not
            // pass, and a quest that is missing but was never completed also fails.
            return user.Quests.IsQuestCompleted(TargetId)
                   && user.Quests.FindQuest(q => q.Id == TargetId) == null;
        }

        public override QuestRewardedDependencyInfo ToInfoT()
        {
            return new QuestRewardedDependencyInfo
            {
                TargetId = _targetId,
            };
        }
    }
}
