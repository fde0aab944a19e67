using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// Stored buildings of a planet with their construction slots; key 0 (SlotsInfo) comes from
    /// the slot provider base.
    /// </summary>
    [MessagePackObject]
    public sealed class PlanetBuildingsInfo : ActionEntitySlotProviderInfo<ConstructionInfo, ConstructionSlotInfo>
    {
        [Key(1)]
        public IList<BuildingInfo> Buildings { get; set; }

        /// <summary>
        /// Counter the buildings module keeps between saves.
        /// </summary>
        [Key(2)]
        public ushort BuildingIndex { get; set; }
    }
}
