using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners
{
	/// <summary>
	/// Units held in a warp slot, keyed by the flight they were lost in.
	/// </summary>
	public sealed class WarpSlotUnitOwner : IUnitOwner
	{
		public int UserId { get; set; }

		public int FlightId { get; set; }
	}
}
