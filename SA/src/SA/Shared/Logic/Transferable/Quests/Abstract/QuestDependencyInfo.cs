/*
 * Abstract root of quest dependency types, serialized as a MessagePack union whose tags 0 to 5
 * pick the concrete class. Type is kept out of the payload; each subclass's parameterless
 * constructor passes its own value, so Type is set again whenever deserialization builds the
 * object.
 */
using System;
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies;
using SA.Shared.Logic.Transferable.Quests;

#pragma warning disable

namespace SA.Shared.Logic.Transferable.Quests.Abstract
{
    [MessagePackObject()]
    [Union(0, typeof(BuildingDependencyInfo))]
    [Union(1, typeof(QuestCompleteDependencyInfo))]
    [Union(2, typeof(QuestRewardedDependencyInfo))]
    [Union(3, typeof(QuestStartedDependencyInfo))]
    [Union(4, typeof(SequenceCompleteDependencyInfo))]
    [Union(5, typeof(TechnologyDependencyInfo))]
    public abstract class QuestDependencyInfo
    {
        protected QuestDependencyInfo(DependencyType type)
        {
            Type = type;
        }

        /// <summary>
        /// Getter-only and ignored, so it is never written and can only come from the constructor.
        /// </summary>
        [IgnoreMember]
        public DependencyType Type { get; }
    }
}
