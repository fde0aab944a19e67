using MessagePack;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// A reward with no event attached.
    /// </summary>
    [MessagePackObject]
    public sealed class NormalCustomRewardInfo : CustomRewardInfo
    {
    }
}
