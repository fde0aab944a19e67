using MessagePack;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// Ships worth a credit amount, of the strongest kind that fits; the keys follow its generated formatter.
    /// </summary>
    [MessagePackObject]
    public sealed class AutoShipPackInfo : ItemInfo, ICustomItemInfo
    {
        [Key(3)]
        public string TypeId { get; set; }

        [Key(4)]
        public uint CreditWorth { get; set; }

        [Key(5)]
        public uint Multiplicity { get; set; }
    }
}
