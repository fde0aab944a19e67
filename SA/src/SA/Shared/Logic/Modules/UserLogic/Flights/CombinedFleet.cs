/*
 * Presents several combat fleets as one. Unit counts and power totals are recomputed from the
 * sub-fleets on every access, so nothing is cached and the results always match the sub-fleets'
 * current state.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using SA.Shared.Logic.Parameters.GameParameters;
using static SA.Shared.Logic.Parameters.GameParameters.UnitParams;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
	public class CombinedFleet: ICombatFleet
	{
		private readonly IEnumerable<ICombatFleet> _fleets;

		public CombinedFleet(IEnumerable<ICombatFleet> fleets)
		{
			// ToArray snapshots the sequence once. Later changes to the source, or a lazy query
			// running again, cannot change which fleets are combined.
			_fleets = fleets.ToArray();
		}

		/// <summary>
		/// Concatenates sub-fleet units without merging equal types, building a new list on each
		/// call.
		/// </summary>
		public ReadOnlyCollection<Fleet.Unit> Units => 
			SubFleets.SelectMany(f => f.Units).ToList().AsReadOnly();

		public int GetUnitsCountOfType(SpecializationType specialization)
			=> SubFleets.Sum(f => f.GetUnitsCountOfType(specialization));

		public int GetUnitsCountOfType(CategoryType type)
			=> SubFleets.Sum(f => f.GetUnitsCountOfType(type));

		//total power of all units 
		public long TotalUnitsPower => SubFleets.Sum(f => f.TotalUnitsPower);

		//total power of ship type units 
		public long ShipUnitsPower => SubFleets.Sum(f => f.ShipUnitsPower);
		//total power of protection type units 
		public long DefenseUnitsPower => SubFleets.Sum(f => f.DefenseUnitsPower);

		public IEnumerable<ICombatFleet> SubFleets => _fleets;

	}
}
