/*
 * Identifies a quest event subscription by its event type and an optional target id. Two keys are
 * equal when their event types match and their target ids match as ordinal strings, where null
 * equals only null.
 */
using System;

namespace SA.Shared.Logic.Modules.UserLogic.Quests
{
    /// <summary>
    /// Key of a quest event subscription: the event type and an optional target id.
    /// </summary>
    public struct QuestEventKey : IEquatable<QuestEventKey>
    {
        public QuestEventKey(string targetId, QuestEventType eventType)
        {
            TargetId = targetId;
            EventType = eventType;
        }

        public string TargetId { get; }

        public QuestEventType EventType { get; }

        public bool Equals(QuestEventKey other)
        {
            return EventType == other.EventType && string.Equals(TargetId, other.TargetId);
        }

        public override bool Equals(object obj)
        {
            return obj is QuestEventKey other && Equals(other);
        }

        public override int GetHashCode()
        {
            // Mixes the event type, multiplied by 397, with the target's hash. A null target
            // contributes 0.
            return ((int) EventType * 397) ^ (TargetId != null ? TargetId.GetHashCode() : 0);
        }

        public override string ToString()
        {
            // For example, BuildingBuiltOrUpgraded with target "12" gives
            // "BuildingBuiltOrUpgraded:12", and a key without a target gives just the event name.
            return TargetId == null ? EventType.ToString() : EventType + ":" + TargetId;
        }
    }
}
