using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners
{
	/// <summary>
	/// Reason for units destroyed out of the warp complex.
	/// </summary>
	public sealed class WarpDestructionUnitOwner : IUnitOwner
	{
		public WarpSlotUnitDestructionReason Reason { get; set; }
	}
}
