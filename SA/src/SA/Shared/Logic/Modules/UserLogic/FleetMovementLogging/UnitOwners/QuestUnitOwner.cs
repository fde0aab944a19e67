/*
 * Identifies a user's quest, by quest id, as the holder of units moved.
 */
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners
{
    public sealed class QuestUnitOwner : IUnitOwner
    {
        public int UserId { get; set; }
        public int QuestId { get; set; }
    }
}
