using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// Stored unit production: which unit and how many. Keys 0 to 2 come from ActionEntityInfo.
    /// </summary>
    [MessagePackObject]
    public sealed class UnitProductionInfo : ActionEntityInfo
    {
        [Key(3)]
        public string UnitProductionId { get; set; }

        [Key(4)]
        public int UnitProductionCount { get; set; }
    }
}
