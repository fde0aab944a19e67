using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners
{
	/// <summary>
	/// Units travelling in one of a user's flights.
	/// </summary>
	public sealed class FlightUnitOwner : IUnitOwner
	{
		public int UserId { get; set; }

		public int FlightId { get; set; }
	}
}
