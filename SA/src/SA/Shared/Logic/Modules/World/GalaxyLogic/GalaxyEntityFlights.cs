using System.Collections.Generic;
using SA.Shared.Logic.Modules.UserLogic.Flights;

namespace SA.Shared.Logic.Modules.World.GalaxyLogic
{
	/// <summary>
	/// The flights that start from or head to one galaxy entity.
	/// </summary>
	public sealed class GalaxyEntityFlights : IGalaxyFlightsNotifier
	{
		private readonly List<IFlight> _flights = new List<IFlight>();

		public IReadOnlyList<IFlight> Flights => _flights;

		public void AddFlight(IFlight flight)
		{
			if (!_flights.Contains(flight))
			{
				_flights.Add(flight);
			}
		}

		public void RemoveFlight(IFlight flight)
		{
			_flights.Remove(flight);
		}
	}
}
