/*
 * Counts fleet units by specialization or by category, reading the Units collection that each
 * derived fleet supplies.
 */
using System.Collections.ObjectModel;
using System.Linq;
using SA.Shared.Logic.Parameters.GameParameters;
using static SA.Shared.Logic.Parameters.GameParameters.UnitParams;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
	public abstract class FleetBase
	{
		public abstract ReadOnlyCollection<Fleet.Unit> Units { get; }

		/// <summary>
		/// Only entries with a positive count are summed, and no match gives 0.
		/// </summary>
		public int GetUnitsCountOfType(SpecializationType specialization)
		{
			return Units.Where(unit => unit.Count > 0 && unit.Params.Specialization == specialization).Sum(unit => unit.Count);
		}

		public int GetUnitsCountOfType(CategoryType type)
		{
			return Units.Where(unit => unit.Count > 0 && unit.Params.Category == type).Sum(unit => unit.Count);
		}
	}
}
