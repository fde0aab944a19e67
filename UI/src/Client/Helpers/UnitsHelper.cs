/*
 * Static helpers that rank and group units using parameters looked up by id in GameParams. They
 * find the strongest unit by calculated power and the slowest unit by speed after the SpeedThrust
 * bonus. They also sort units by category and size, and split units into ships and turrets.
 */
#region

using System.Collections.Generic;
using System.Linq;
using Core;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable;
using UI.Helpers;

#endregion

namespace Client.Helpers
{
	public static class UnitsHelper
	{
		/// <summary>
		/// Returns null for a null sequence, and also for an empty one through FirstOrDefault. When
		/// several units share the top power, the first one in input order wins.
		/// </summary>
		public static UnitInfo GetStrongest(IEnumerable<UnitInfo> units)
		{
			if (units == null)
			{
				return null;
			}

			var unit = units.OrderByDescending(q => Fleet.CalculateUnitPower(GameParams.Instance.GetUnitParams(q.Id))).FirstOrDefault();

			return unit;
		}

		/// <summary>
		/// Skips units with a zero count. A strict less-than keeps the first unit among equal
		/// speeds. The result is an empty string when no unit has a nonzero count.
		/// </summary>
		public static string GetSlowestUnitId(IEnumerable<Fleet.Unit> units)
		{
			string slowestUnitId = string.Empty;
			int    minSpeed      = int.MaxValue;

			foreach (var unit in units)
			{
				if (unit.Count == 0)
				{
					continue;
				}

				int speed = GameClient.Instance.User.Bonuses.ApplyBonusTo(unit.Params.Speed, BoostTypes.SpeedThrust, unit.Params.Id);

				if (speed < minSpeed)
				{
					minSpeed      = speed;
					slowestUnitId = unit.Id;
				}
			}

			return slowestUnitId;
		}

		/// <summary>
		/// Same selection as the overload above, but each unit's parameters are looked up in
		/// GameParams by id.
		/// </summary>
		public static string GetSlowestUnitId(IEnumerable<UnitInfo> units)
		{
			string slowestUnitId = string.Empty;
			int    minSpeed      = int.MaxValue;

			foreach (var unitInfo in units)
			{
				if (unitInfo.Count == 0)
				{
					continue;
				}

				var unitParams = GameParams.Instance.GetUnitParams(unitInfo.Id);

				int speed = GameClient.Instance.User.Bonuses.ApplyBonusTo(unitParams.Speed, BoostTypes.SpeedThrust, unitInfo.Id);

				if (speed < minSpeed)
				{
					minSpeed      = speed;
					slowestUnitId = unitInfo.Id;
				}
			}

			return slowestUnitId;
		}

		/// <summary>
		/// Orders units by the category rank from UnitSortHandler, then by the GameParams Units
		/// value in ascending order. Both orderings are stable, so ties keep their input order.
		/// </summary>
		public static List<UnitInfo> SortUnitsBySize(IEnumerable<UnitInfo> units)
		{
			var orderedUnits = units.OrderBy(UnitSortHandler)
									.ThenBy(u => u != null ? GameParams.Instance.GetUnitParams(u.Id).Units : 0)
			                        .ToList();

			return orderedUnits;
		}

		/// <summary>
		/// Rank values are Unknown 0, Ship 1, Turret 2 and any other category 3. A null entry gets
		/// int.MaxValue, so nulls sort last.
		/// </summary>
		private static int UnitSortHandler(UnitInfo unitInfo)
		{
			if (unitInfo == null)
			{
				return int.MaxValue;
			}

			var unitParams = GameParams.Instance.GetUnitParams(unitInfo.Id);

			switch (unitParams.Category)
			{
				case UnitParams.CategoryType.Unknown:
					return 0;
				case UnitParams.CategoryType.Ship:
					return 1;
				case UnitParams.CategoryType.Turret:
					return 2;
				default:
					return 3;
			}
		}

		/// <summary>
		/// Every category other than Turret, including Unknown, goes to ships. Units are appended
		/// to the caller's lists without clearing them first.
		/// </summary>
		public static void SplitUnits(IEnumerable<UnitInfo> source, List<UnitInfo> ships, List<UnitInfo> turrets)
		{
			foreach (var unit in source)
			{
				var unitParams = GameParams.Instance.GetUnitParams(unit.Id);

				if (unitParams.Category == UnitParams.CategoryType.Turret)
				{
					turrets.Add(unit);
				}
				else
				{
					ships.Add(unit);
				}
			}
		}
	}
}
