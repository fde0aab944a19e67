/*
 * Visual event carrying the planet and target of a building upgrade. Its own keys start at 1, so
 * new members need unused indices.
 */
using MessagePack;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Storable.UserLogic.VisualEventInfoDerived
{
    [MessagePackObject]
    public sealed class BuildingUpgradedVisualEventInfo : BaseVisualEventInfo
    {
        public BuildingUpgradedVisualEventInfo() { }

        [Key(1)]
        public PlanetId PlanetId { get; set; }
        /// <summary>
        /// Target of the event
        /// </summary>
        [Key(2)]
        public string EventTarget { get; set; }
    }
}
