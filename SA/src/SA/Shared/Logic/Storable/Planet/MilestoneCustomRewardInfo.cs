using MessagePack;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// A reward for a milestone reached in a daily event.
    /// </summary>
    [MessagePackObject]
    public sealed class MilestoneCustomRewardInfo : CustomRewardInfo
    {
        [Key(4)]
        public ushort Milestone { get; set; }

        [Key(5)]
        public int EventId { get; set; }
    }
}
