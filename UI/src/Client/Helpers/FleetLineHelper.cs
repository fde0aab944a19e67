using Client.Base;
using Game.GlobalMode.Visual.Fleets;
using SA.Shared.Logic.Modules.UserLogic.Flights;

namespace Client.Helpers
{
	public static class FleetLineHelper
	{
		public static FleetLineGroupType GetLineType(IFlightBasicInfo flight)
		{
			var gameClient = GameClient.Instance;
			var flightsStore = gameClient.FlightsStore;
			var userPlanetId = gameClient.PlanetProvider.UserPlanet.Id;

			// Flights from the user's own planet are always drawn as Player, even when the store
			// would classify them differently.
			if (userPlanetId == flight.HomePlanetId)
			{
				return FleetLineGroupType.Player;
			}

			// Corporation and enemy-to-corporation classification takes precedence over the
			// split by target.
			switch (flightsStore.GetType(flight))
			{
				case Client.Wrappers.ClientFlightsStore.FlightsType.Corporation:
					return FleetLineGroupType.Ally;
				case Client.Wrappers.ClientFlightsStore.FlightsType.EnemyToCorporation:
					return FleetLineGroupType.Enemy;
			}

			if (userPlanetId == flight.TargetPlanetId)
			{
				return FleetLineGroupType.Enemy;
			}

			// Any remaining flight that does not target the user's planet is drawn as an unimportant enemy.
			return FleetLineGroupType.EnemyUnimportant;
		}
	}
}
