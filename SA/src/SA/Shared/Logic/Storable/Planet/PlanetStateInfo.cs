using System;
using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// Stored state of a planet: its resources and when it was last defeated.
    /// </summary>
    [MessagePackObject]
    public sealed class PlanetStateInfo
    {
        [Key(0)]
        public Resources Resources { get; set; }

        [Key(1)]
        public DateTime LastDefeatedTimeStamp { get; set; }
    }
}
