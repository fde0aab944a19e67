using MessagePack;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// A pack of premium currency.
    /// </summary>
    [MessagePackObject]
    public sealed class CustomPremiumPackInfo : ItemInfo, ICustomItemInfo
    {
        [Key(3)]
        public string TypeId { get; set; }

        [Key(4)]
        public uint Quantity { get; set; }
    }
}
