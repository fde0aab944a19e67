/*
 * Groups rally flights with their count and a single combined combat fleet.
 */
using System.Collections.Generic;


namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
	public interface ICombinedFleetFlight
	{
		IEnumerable<RallyFlight> Flights { get; }
		
		int Count { get; }
		
		ICombatFleet CombinedFleet { get; }
	}
}
