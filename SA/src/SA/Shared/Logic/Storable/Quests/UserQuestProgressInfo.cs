using MessagePack;

namespace SA.Shared.Logic.Storable.Quests
{
    /// <summary>
    /// Stored progress of a quest: how much is done out of the total.
    /// </summary>
    [MessagePackObject]
    public sealed class UserQuestProgressInfo
    {
        [Key(0)]
        public int AmountTotal { get; set; }

        [Key(1)]
        public int AmountCompleted { get; set; }

        /// <summary>
        /// Derived from the amounts, so UserQuestProgress.Complete (which sets AmountCompleted to
        /// AmountTotal) is what marks a quest complete.
        /// </summary>
        [IgnoreMember]
        public bool IsComplete => AmountCompleted >= AmountTotal;
    }
}
