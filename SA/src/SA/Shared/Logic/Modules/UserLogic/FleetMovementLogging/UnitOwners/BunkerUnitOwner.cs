/*
 * Identifies a user's bunker on a given planet as the holder of units in a fleet movement record.
 */
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners
{
    public sealed class BunkerUnitOwner : IUnitOwner
    {
        public int UserId { get; set; }
        public PlanetId PlanetId { get; set; }
    }
}
