/*
 * Event argument types for quest and tutorial events. Each one carries the user and stores its
 * details once, in its constructor.
 */
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Tutorial;

namespace SA.Shared.Logic.Modules.UserLogic
{
    /// <summary>
    /// Derives from QuestUserEventArgs, so every tutorial event argument is also a quest event
    /// argument.
    /// </summary>
    public abstract class TutorialUserEventArgs : QuestUserEventArgs
    {
        protected TutorialUserEventArgs(User user) : base(user)
        {
        }
    }

    public class EntityEventArgs : QuestUserEventArgs
    {
        /// <summary>
        /// Reports an entity by id together with a level.
        /// </summary>
        public EntityEventArgs(User user, string entityId, int entityLevel) : base(user)
        {
            EntityId = entityId;
            EntityLevel = entityLevel;
        }

        public string EntityId { get; private set; }
        public int EntityLevel { get; private set; }
    }

    public class ProductionEventArgs : QuestUserEventArgs
    {
        /// <summary>
        /// Reports a unit id together with an amount.
        /// </summary>
        public ProductionEventArgs(User user, string unitId, int amount) : base(user)
        {
            UnitId = unitId;
            Amount = amount;
        }

        public string UnitId { get; private set; }
        public int Amount { get; private set; }
    }

    public class QuestStateChangedEventArgs : QuestUserEventArgs
    {
        /// <summary>
        /// Carries the quest whose state changed.
        /// </summary>
        public QuestStateChangedEventArgs(User user, UserQuest quest) : base(user)
        {
            Quest = quest;
        }

        public UserQuest Quest { get; private set; }
    }

    public class TutorialSequenceStateChangedEventArgs : TutorialUserEventArgs
    {
        /// <summary>
        /// Carries the tutorial sequence whose state changed.
        /// </summary>
        public TutorialSequenceStateChangedEventArgs(User user, TutorialSequence sequence) : base(user)
        {
            Sequence = sequence;
        }

        public TutorialSequence Sequence { get; private set; }
    }
}
