/*
 * Key types that name the quest event a dependency listens for: an event type paired with a sub
 * key that holds the target id and, for string targets, the level. The sub key classes compare by
 * value, so two dependencies built from equal data produce equal keys even though each builds its
 * own instance.
 */
using System;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies.Events
{
    public abstract class DependencyEventSubKey { protected DependencyEventSubKey() { } }

    /// <summary>
    /// No Equals override is declared here, so comparisons use default struct equality over
    /// EventType and SubKey, which in turn calls the sub key's Equals(object).
    /// </summary>
    public readonly struct QuestDependencyEventKey
    {
        public readonly QuestEventType EventType;
        public readonly DependencyEventSubKey SubKey;

        public QuestDependencyEventKey(QuestEventType eventType, DependencyEventSubKey subKey)
        {
            EventType = eventType;
            SubKey = subKey;
        }
    }

    public sealed class TargetStringIdAndCountKey : DependencyEventSubKey, IEquatable<TargetStringIdAndCountKey>
    {
        private readonly string _targetId;
        private readonly int _level;

        public TargetStringIdAndCountKey(string targetId, int level)
        {
            // A null id is refused here, which also makes a BuildingDependency throw when its info
            // has no TargetId.
            if (targetId == null)
            {
                throw new ArgumentNullException(nameof(targetId));
            }

            _targetId = targetId;
            _level = level;
        }

        public string TargetId => _targetId;
        public int Level => _level;

        public bool Equals(TargetStringIdAndCountKey other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return string.Equals(TargetId, other.TargetId) && Level == other.Level;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Exact type check: a sub key of another class, such as TargetIntIdKey, is never equal
            // to this one, even when the numbers match.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TargetStringIdAndCountKey) obj);
        }

        public override int GetHashCode()
        {
            // Mixes the id hash with the level. For example, an id hashing to 5 with level 2 gives
            // (5 * 397) ^ 2 = 1985 ^ 2 = 1987.
            return (TargetId.GetHashCode() * 397) ^ Level;
        }
    }

    public sealed class TargetIntIdKey : DependencyEventSubKey, IEquatable<TargetIntIdKey>
    {
        private readonly int _targetId;

        public TargetIntIdKey(int targetId)
        {
            _targetId = targetId;
        }

        public int TargetId => _targetId;

        public bool Equals(TargetIntIdKey other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return TargetId == other.TargetId;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TargetIntIdKey) obj);
        }

        public override int GetHashCode()
        {
            // The id itself serves as the hash, so equal ids hash equally, as Equals requires.
            return TargetId;
        }
    }
}
