/*
 * Identifies a user's warp slot, keyed by flight id, as the holder of units moved.
 */
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners
{
    public class WarpSlotUnitOwner : IUnitOwner
    {
        public int UserId { get; set; }
        public int FlightId { get; set; }
    }
}
