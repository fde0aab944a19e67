using MessagePack;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// Ships of a given kind worth a credit amount; the keys follow its generated formatter.
    /// </summary>
    [MessagePackObject]
    public sealed class AutoCountShipPackInfo : ItemInfo, ICustomItemInfo
    {
        [Key(3)]
        public string TypeId { get; set; }

        [Key(4)]
        public uint CreditWorth { get; set; }

        [Key(5)]
        public uint Multiplicity { get; set; }

        [Key(6)]
        public string ShipId { get; set; }
    }
}
