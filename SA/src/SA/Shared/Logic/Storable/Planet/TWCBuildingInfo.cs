using System.Collections.Generic;
using MessagePack;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// Stored repairs running in the repair shop of a planet.
    /// </summary>
    [MessagePackObject]
    public sealed class TWCBuildingInfo
    {
        [Key(0)]
        public List<UnitRepairInfo> RepairsInfo { get; set; }
    }
}
