using System;
using System.Text;
using SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies.Events;
using SA.Shared.Logic.Transferable.Quests;
using SA.Shared.Logic.Transferable.Quests.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies.Abstract
{
    /// <summary>
    /// Represents an entity, which implements dependency. Dependency means that the entity works until a certain condition is met
    /// </summary>
    public abstract class QuestDependency : IQuestDependency
    {
        /// <summary>
        /// Gets a key unique for the class of dependency and it's subject (subject id, building level, etc.)
        /// </summary>
        public abstract QuestDependencyEventKey DependencyEventKey { get; }

        /// <summary>
        /// Returns true if the dependency has been fulfilled otherwise false
        /// </summary>
        public abstract bool IsComplete(User user);

        /// <summary>
        /// Returns a reference to the dependency info, which includes all dependency data
        /// </summary>
        public abstract QuestDependencyInfo ToInfo();

        protected QuestDependency() { }

        /// <summary>
        /// Creates dependency according to info object
        /// </summary>
        public static QuestDependency Create(QuestDependencyInfo dependencyInfo)
        {
            // Sequence infos are matched by runtime class before the Type switch, so a
            // SequenceCompleteDependencyInfo never reaches the Type cases whatever its Type value
            // is.
            switch (dependencyInfo)
            {
                case SequenceCompleteDependencyInfo sequenceDependencyInfo:
                    return new SequenceCompleteDependency(sequenceDependencyInfo);
            }

            // Each Type value must be paired with its matching info class; a mismatch fails the
            // cast with InvalidCastException, and an unlisted Type throws
            // ArgumentOutOfRangeException.
            return dependencyInfo.Type switch
            {
                DependencyType.Building => new BuildingDependency((BuildingDependencyInfo) dependencyInfo),
                DependencyType.Technology => new TechnologyDependency((TechnologyDependencyInfo) dependencyInfo),
                DependencyType.QuestStarted => new QuestStartedDependency((QuestStartedDependencyInfo) dependencyInfo),
                DependencyType.QuestComplete => new QuestCompleteDependency((QuestCompleteDependencyInfo) dependencyInfo),
                DependencyType.QuestRewarded => new QuestRewardedDependency((QuestRewardedDependencyInfo) dependencyInfo),
                _ => throw new ArgumentOutOfRangeException("dependencyInfo.Type")
            };
        }

        /// <summary>
        /// Builds a debug line such as "Type: BuildingDependency, TargetId: x, Level: 3", adding
        /// TargetId and Level only when the class implements the matching interface.
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();

            {
                stringBuilder.AppendFormat("Type: {0}", GetType().Name);
            }

            var targetId = TryGetTargetId();

            if (targetId != null)
            {
                // nameof only reads the member name, so the generic argument object never matters
                // here; the label is always "TargetId".
                stringBuilder.AppendFormat(", {0}: {1}", nameof(ITargetIdQuestDependency<object>.TargetId), targetId);
            }

            var level = TryGetLevel();

            if (level != null)
            {
                stringBuilder.AppendFormat(", {0}: {1}", nameof(ILevelQuestDependency.Level), level);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Only string and int target ids are recognised; a dependency with another id type prints
        /// no TargetId.
        /// </summary>
        private string TryGetTargetId()
        {
            if (this is ITargetIdQuestDependency<string> strTargetIdQuestDependency)
            {
                return strTargetIdQuestDependency.TargetId;
            }

            if (this is ITargetIdQuestDependency<int> intTargetIdQuestDependency)
            {
                return intTargetIdQuestDependency.TargetId.ToString();
            }

            return null;
        }

        private string TryGetLevel()
        {
            if (this is ILevelQuestDependency levelQuestDependency)
            {
                return levelQuestDependency.Level.ToString();
            }

            return null;
        }
    }

    /// <summary>
    /// Represents a dependency with exact DependencyInfo derived class type
    /// </summary>
    public abstract class QuestDependency<T> : QuestDependency where T : QuestDependencyInfo
    {
        /// <summary>
        /// Returns a reference to the dependency info in the exact class type, which includes all dependency data
        /// </summary>
        public abstract T ToInfoT();

        /// <summary>
        /// Subclasses return their exact info type from ToInfoT, and ToInfo hands that same object
        /// back as the base type.
        /// </summary>
        protected QuestDependency() { }

        /// <summary>
        /// <returns>Returns a reference to the dependency info, which includes all dependency data</returns>
        /// </summary>
        public override QuestDependencyInfo ToInfo()
        {
            return ToInfoT();
        }
    }
}
