/*
 * Accumulates unit power per category and computes battle power for a set of units. The
 * constructor and Clear both seed Civil, Combat and Defense as keys at zero, so the getters can
 * index them directly.
 */
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Modules.UserLogic.Bonuses;
using SA.Shared.Logic.Parameters.GameParameters;
using static SA.Shared.Logic.Parameters.GameParameters.UnitParams;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
	public class FleetPower
	{
		private static readonly CategoryType[] CategoryTypes =
		{
			CategoryType.Civil,
			CategoryType.Combat,
			CategoryType.Defense
		};

		private readonly Dictionary<CategoryType, long> _unitsPower;

		public FleetPower()
		{
			_unitsPower = new Dictionary<CategoryType, long>(CategoryTypes.Length, CategoryTypeComparer.Instance);
			AddCategoryTypes();
		}

		public Dictionary<CategoryType, long> UnitsPower => _unitsPower;

		public void Clear()
		{
			_unitsPower.Clear();
			AddCategoryTypes();
		}

		private void AddCategoryTypes()
		{
			foreach (var type in CategoryTypes)
			{
				_unitsPower.Add(type, 0L);
			}
		}

		public long GetFleetPower()
		{
			// Fleet power leaves out Defense; GetAllPower adds it in.
			return _unitsPower[CategoryType.Civil] + _unitsPower[CategoryType.Combat];
		}

		public long GetAllPower()
		{
			return _unitsPower[CategoryType.Civil] + _unitsPower[CategoryType.Combat] + _unitsPower[CategoryType.Defense];
		}

		public long GetPowerOfType(CategoryType categoryType)
		{
			return _unitsPower[categoryType];
		}

		public void AddToPowerOfType(CategoryType categoryType, long power)
		{
			long oldPower;
			// A category outside the seeded keys is ignored instead of added.
			if (_unitsPower.TryGetValue(categoryType, out oldPower))
			{
				_unitsPower[categoryType] = oldPower + power;
			}
		}

		public static long CalculateBattlePower(IEnumerable<UnitInfo> unitInfos, IBonusApplicator applicator)
		{
			// Each UnitInfo is turned into a Fleet.Unit by looking up its unit parameters by Id.
			var units = unitInfos.Select(unitInfo => new Fleet.Unit(GameParams.Instance.GetUnitParams(unitInfo.Id), unitInfo.Count));
			return CalculateBattlePower(units, applicator);
		}

		public static long CalculateBattlePower(IEnumerable<Fleet.Unit> units, IBonusApplicator applicator)
		{
			long power = 0L;

			// Sums each unit's power from Fleet.CalculateFleetPower; an empty sequence yields 0.
			foreach (var unit in units)
			{
				power += Fleet.CalculateFleetPower(unit.Params, unit.Count, applicator);
			}

			return power;
		}
	}
}
