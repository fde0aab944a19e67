/*
 * Marks units as removed from a warp slot, carrying only the destruction reason and no user.
 */
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners
{
    public sealed class WarpDestructionUnitOwner : IUnitOwner
    {
        public WarpSlotUnitDestructionReason Reason { get; set; }
    }
}
