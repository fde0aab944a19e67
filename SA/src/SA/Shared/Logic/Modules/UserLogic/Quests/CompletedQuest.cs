/*
 * Records that a quest id was completed at a given time, stored with MessagePack keys. Two records
 * are equal only when both the id and the completion time match.
 */
using System;
using MessagePack;

namespace SA.Shared.Logic.Modules.UserLogic.Quests
{
    [MessagePackObject]
    public sealed class CompletedQuest : IEquatable<CompletedQuest>
    {
        [Key(0)]
        public int QuestId { get; set; }

        [Key(1)]
        public DateTime CompletionTime { get; set; }

        public CompletedQuest() { }
        
        public CompletedQuest(int questId, DateTime completionTime)
        {
            QuestId = questId;
            CompletionTime = completionTime;
        }

        public bool Equals(CompletedQuest other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return QuestId == other.QuestId && CompletionTime.Equals(other.CompletionTime);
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

            // This check compares exact runtime types rather than using an is test.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((CompletedQuest)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The arithmetic is unchecked, so an overflowing multiply wraps instead of
                // throwing. For example, QuestId 2 gives 794, which is then XORed with the time's
                // hash.
                return (QuestId * 397) ^ CompletionTime.GetHashCode();
            }
        }
    }
}
