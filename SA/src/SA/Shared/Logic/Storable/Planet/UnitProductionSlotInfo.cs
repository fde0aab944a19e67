using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// Stored unit production slot; keys 0 and 1 come from ActionEntitySlotInfo.
    /// </summary>
    [MessagePackObject]
    public sealed class UnitProductionSlotInfo : ActionEntitySlotInfo<UnitProductionInfo>
    {
    }
}
