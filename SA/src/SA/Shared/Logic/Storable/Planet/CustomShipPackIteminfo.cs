using MessagePack;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// A pack of ships of one kind.
    /// </summary>
    [MessagePackObject]
    public sealed class CustomShipPackIteminfo : ItemInfo, ICustomItemInfo
    {
        [Key(3)]
        public string TypeId { get; set; }

        [Key(4)]
        public string ShipId { get; set; }

        [Key(5)]
        public uint Quantity { get; set; }
    }
}
