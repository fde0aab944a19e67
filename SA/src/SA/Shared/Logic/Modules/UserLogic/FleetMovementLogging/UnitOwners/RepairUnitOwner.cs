/*
 * Identifies a user's repair as the holder of units in movement records.
 */
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners
{
    public sealed class RepairUnitOwner : IUnitOwner
    {
        public int UserId { get; set; }
    }
}
