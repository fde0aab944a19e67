/*
 * Marks units as held by a mission step, named only by its type and carrying no user.
 */
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners
{
    public sealed class MissionUnitOwner : IUnitOwner
    {
        /// <summary>
        /// These are shared instances, and Type stays publicly settable, so changing it affects
        /// every use of that instance.
        /// </summary>
        public static readonly MissionUnitOwner Destruction = new MissionUnitOwner { Type = MissionUnitOwnerType.Destruction };
        public static readonly MissionUnitOwner Warp = new MissionUnitOwner { Type = MissionUnitOwnerType.Warp };
        public static readonly MissionUnitOwner Resurrection = new MissionUnitOwner { Type = MissionUnitOwnerType.Resurrection };

        public MissionUnitOwnerType Type { get; set; }
    }
}
