/*
 * Identifies a user's repair shop on a given planet as the holder of units in movement records.
 */
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners
{
    public sealed class RepairShopUnitOwner : IUnitOwner
    {
        public int UserId { get; set; }
        public PlanetId PlanetId { get; set; }
    }
}
