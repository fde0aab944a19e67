using System;
using MessagePack;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// Stored inventory item. The concrete kinds are listed as union cases in the order the
    /// generated resolver names them.
    /// </summary>
    [Union(0, typeof(NormalItemInfo))]
    [Union(1, typeof(CustomChestItemInfo))]
    [Union(2, typeof(CustomChestMilestoneItemInfo))]
    [Union(3, typeof(CustomPremiumPackInfo))]
    [Union(4, typeof(CustomResourcePackIteminfo))]
    [Union(5, typeof(CustomShipPackIteminfo))]
    [Union(6, typeof(CustomResourceTierPackInfo))]
    [Union(7, typeof(AutoShipPackInfo))]
    [Union(8, typeof(AutoCountShipPackInfo))]
    [Union(9, typeof(AutoCountResourcePackInfo))]
    [MessagePackObject]
    public abstract class ItemInfo : IItemInfo
    {
        [Key(0)]
        public string Id { get; set; }

        [Key(1)]
        public int Count { get; set; }

        [Key(2)]
        public DateTime? ReceiveDate { get; set; }
    }
}
