/*
 * An item describing a pack of Quantity units of one resource Type, identified by a string TypeId
 * and stored under MessagePack keys 3 to 5.
 */
using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// A pack of one resource.
    /// </summary>
    [MessagePackObject]
    public sealed class CustomResourcePackIteminfo : ItemInfo, ICustomItemInfo
    {
        [Key(3)]
        public string TypeId { get; set; }

        [Key(4)]
        public Resources.Type Type { get; set; }

        [Key(5)]
        public int Quantity { get; set; }
    }
}
