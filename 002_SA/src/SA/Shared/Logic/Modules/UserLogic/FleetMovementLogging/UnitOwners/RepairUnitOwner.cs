using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners
{
	/// <summary>
	/// Units waiting for repair in a user's warp complex.
	/// </summary>
	public sealed class RepairUnitOwner : IUnitOwner
	{
		public int UserId { get; set; }
	}
}
