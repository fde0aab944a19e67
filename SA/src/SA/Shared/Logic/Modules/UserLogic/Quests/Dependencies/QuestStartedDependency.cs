using System;
using SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies.Abstract;
using SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies.Events;
using SA.Shared.Logic.Transferable.Quests;
using SA.Shared.Logic.Transferable.Quests.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies
{
    /// <summary>
    /// Met only while the quest is present and not yet complete; once it completes, this returns
    /// false again.
    /// </summary>
    public sealed class QuestStartedDependency :
        QuestDependency<QuestStartedDependencyInfo>,
        ITargetIdQuestDependency<int>
    {
        private readonly int _targetId;
        private readonly QuestDependencyEventKey _dependencyEventKey;

        public QuestStartedDependency(QuestStartedDependencyInfo dependencyInfo)
        {
            if (dependencyInfo == null)
            {
                throw new ArgumentNullException(nameof(dependencyInfo));
            }

            _targetId = dependencyInfo.TargetId;

            _dependencyEventKey = new QuestDependencyEventKey(QuestEventType.QuestStarted,
                new TargetIntIdKey(TargetId));
        }

        public int TargetId => _targetId;

        public override QuestDependencyEventKey DependencyEventKey => _dependencyEventKey;

        public override bool IsComplete(User user)
        {
            UserQuest quest = user.Quests.FindQuest(q => q.Id == TargetId);

            return quest != null && !quest.IsComplete;
        }

        public override QuestStartedDependencyInfo ToInfoT()
        {
            return new QuestStartedDependencyInfo
            {
                TargetId = _targetId,
            };
        }
    }
}
