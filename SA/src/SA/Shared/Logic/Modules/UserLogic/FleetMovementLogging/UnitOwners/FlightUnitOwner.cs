/*
 * Identifies a user's flight as the holder of units in a fleet movement record.
 */
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners
{
    public sealed class FlightUnitOwner : IUnitOwner
    {
        public int UserId { get; set; }
        public int FlightId { get; set; }
    }
}
