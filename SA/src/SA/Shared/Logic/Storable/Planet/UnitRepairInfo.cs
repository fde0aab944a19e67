using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// Stored repair of units; keys 0 and 1 come from TimelineEntityInfo.
    /// </summary>
    [MessagePackObject]
    public sealed class UnitRepairInfo : TimelineEntityInfo
    {
        [Key(2)]
        public List<UnitInfo> Units { get; set; }
    }
}
