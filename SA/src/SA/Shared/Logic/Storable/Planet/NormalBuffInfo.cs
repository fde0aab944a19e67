using MessagePack;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// Buff of an item whose params give its boost.
    /// </summary>
    [MessagePackObject]
    public sealed class NormalBuffInfo : BuffInfo
    {
    }
}
