/*
 * Identifies a user's planet as the holder of units in movement records, by user and planet id.
 */
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners
{
    public sealed class UserPlanetUnitOwner : IUnitOwner
    {
        public int UserId { get; set; }
        public PlanetId PlanetId { get; set; }
    }
}
