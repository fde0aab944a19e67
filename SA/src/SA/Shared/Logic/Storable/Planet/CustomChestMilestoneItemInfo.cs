/*
 * A custom chest that also records its event name and milestone, at keys following the base's 3 to
 * 7.
 */
using MessagePack;

namespace SA.Shared.Logic.Storable.Planet
{
    [MessagePackObject]
    public sealed class CustomChestMilestoneItemInfo : CustomChestItemInfo
    {
        [Key(8)]
        public string EventName { get; set; }

        [Key(9)]
        public int Milestone { get; set; }
    }
}
