using System;
using MessagePack;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// Stored reward waiting in the reward center: a set of items with a description. The
    /// concrete kinds are listed as union cases in the order the generated resolver names them.
    /// </summary>
    [Union(0, typeof(NormalCustomRewardInfo))]
    [Union(1, typeof(EventPlaceCustomRewardInfo))]
    [Union(2, typeof(MilestoneCustomRewardInfo))]
    [MessagePackObject]
    public abstract class CustomRewardInfo
    {
        [Key(0)]
        public int Id { get; set; }

        [Key(1)]
        public ItemInfo[] Items { get; set; }

        [Key(2)]
        public string Description { get; set; }

        [Key(3)]
        public DateTime ReceiveDate { get; set; }
    }
}
