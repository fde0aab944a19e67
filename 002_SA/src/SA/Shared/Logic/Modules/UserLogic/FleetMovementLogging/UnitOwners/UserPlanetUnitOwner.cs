using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners
{
	/// <summary>
	/// Units on a user's planet orbit.
	/// </summary>
	public sealed class UserPlanetUnitOwner : IUnitOwner
	{
		public int UserId { get; set; }

		public PlanetId PlanetId { get; set; }
	}
}
