/*
 * Identifies a user's production as the holder of units in movement records.
 */
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners
{
    public sealed class ProductionUnitOwner : IUnitOwner
    {
        public int UserId { get; set; }
    }
}
