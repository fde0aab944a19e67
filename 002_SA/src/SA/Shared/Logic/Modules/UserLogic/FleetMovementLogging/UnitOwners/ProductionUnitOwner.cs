using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners
{
	/// <summary>
	/// Units coming out of a user's production building.
	/// </summary>
	public sealed class ProductionUnitOwner : IUnitOwner
	{
		public int UserId { get; set; }
	}
}
