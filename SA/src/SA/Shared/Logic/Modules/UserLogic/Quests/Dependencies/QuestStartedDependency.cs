/*
 * Tells whether the user has started a target quest, checked against the quest still being in the
 * user's quest list or being recorded as completed. It is keyed to QuestStarted events for that
 * target id, and converts to and from an info object holding only that id.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies.Abstract;
using SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies.Events;
using SA.Shared.Logic.Transferable.Quests;
using SA.Shared.Logic.Transferable.Quests.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies
{
    /// <summary>
    /// Met once the quest has started: while it is present, and after it completes or its reward
    /// is claimed.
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

            // The key is built once from the target id, so this dependency reacts only to
            // QuestStarted events for its own target quest.
            _dependencyEventKey = new QuestDependencyEventKey(QuestEventType.QuestStarted,
                new TargetIntIdKey(TargetId));
        }

        public int TargetId => _targetId;

        public override QuestDependencyEventKey DependencyEventKey => _dependencyEventKey;

        public override bool IsComplete(User user)
        {
            UserQuest quest = user.Quests.FindQuest(q => q.Id == TargetId);

            return quest != null || user.Quests.IsQuestCompleted(TargetId);
        }

        /// <summary>
        /// Writes back only the target id, the one value the constructor reads, so rebuilding from
        /// this info gives the same target and event key.
        /// </summary>
        public override QuestStartedDependencyInfo ToInfoT()
        {
            return new QuestStartedDependencyInfo
            {
                TargetId = _targetId,
            };
        }
    }
}
