using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// Stored construction slot; keys 0 and 1 come from ActionEntitySlotInfo.
    /// </summary>
    [MessagePackObject]
    public sealed class ConstructionSlotInfo : ActionEntitySlotInfo<ConstructionInfo>
    {
    }
}
