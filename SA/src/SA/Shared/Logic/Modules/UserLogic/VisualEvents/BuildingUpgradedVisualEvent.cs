/*
 * Visual event for a building change on a planet. It stores the planet id and the building id and
 * maps them to a stored record, where the building id goes into EventTarget.
 */
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Storable.UserLogic.VisualEventInfoDerived;

namespace SA.Shared.Logic.Modules.UserLogic.VisualEvents
{
    public class BuildingUpgradedVisualEvent : BaseVisualEvent
    {
        public PlanetId PlanetId;
        public string Building;

        public BuildingUpgradedVisualEvent(int eventId, PlanetId planetId, string building) : base(eventId)
        {
            PlanetId = planetId;
            Building = building;
        }

        public override BaseVisualEventInfo ToInfo()
        {
            return new BuildingUpgradedVisualEventInfo
            {
                Id = EventId,
                PlanetId = PlanetId,
                EventTarget = Building,
            };
        }
    }
}
