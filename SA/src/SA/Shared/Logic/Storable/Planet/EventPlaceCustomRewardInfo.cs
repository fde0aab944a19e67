using MessagePack;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// A reward for a place reached in a daily event.
    /// </summary>
    [MessagePackObject]
    public sealed class EventPlaceCustomRewardInfo : CustomRewardInfo
    {
        [Key(4)]
        public ushort Place { get; set; }

        [Key(5)]
        public int EventId { get; set; }
    }
}
