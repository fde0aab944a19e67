using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// A resource item picked by tier among the resource items that suit the user.
    /// </summary>
    [MessagePackObject]
    public sealed class CustomResourceTierPackInfo : ItemInfo, ICustomItemInfo
    {
        [Key(3)]
        public string TypeId { get; set; }

        [Key(4)]
        public Resources.Type Type { get; set; }

        [Key(5)]
        public uint PackTier { get; set; }

        [Key(6)]
        public int Quantity { get; set; }
    }
}
