using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// Stored form; the keys follow its generated formatter.
    /// </summary>
    [MessagePackObject]
    public class FleetInfo
    {
        [Key(0)]
        public List<UnitInfo> Units { get; set; }

        [Key(1)]
        public Resources Resources { get; set; }
    }
}
