using MessagePack;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// An item whose params are read from the item id.
    /// </summary>
    [MessagePackObject]
    public sealed class NormalItemInfo : ItemInfo
    {
    }
}
