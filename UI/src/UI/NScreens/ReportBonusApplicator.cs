/*
 * Rebuilds one battle opponent's bonus totals from the report's boosts and technologies, looked up
 * in GameParams, and applies them to values. Tech bonuses and item-boost bonuses are kept in
 * separate tables. Each has a per-unit part and a global part, summed by boost type. The
 * constructor fills the tables once. ApplyBonusTo combines both sources multiplicatively, while
 * ApplyTo uses tech bonuses alone. No shown code raises the two events.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.Bonuses;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using System.Collections.Generic;
using SA.Shared.Logic.SharedLogic.Modules.UserLogic;

namespace UI.NScreens
{
	public class ReportBonusApplicator : IBonusApplicator, IPowerApplicator
	{
		public event Action<BoostTypes> OnBonusAdded;
		public event Action<BoostTypes> OnBonusRemoved;

		/// <summary>
		/// Outer key is the unit id and inner key the boost type. The value is the summed bonus
		/// fraction from technologies.
		/// </summary>
		private Dictionary<string, Dictionary<BoostTypes, decimal>> _unitTechBonuses = new Dictionary<string, Dictionary<BoostTypes, decimal>>();
		private Dictionary<BoostTypes, decimal> _globalTechBonuses = new Dictionary<BoostTypes, decimal>();

		private Dictionary<string, Dictionary<BoostTypes, decimal>> _unitBoostBonuses = new Dictionary<string, Dictionary<BoostTypes, decimal>>();
		private Dictionary<BoostTypes, decimal> _globalBoostBonuses = new Dictionary<BoostTypes, decimal>();

		public ReportBonusApplicator(BattleReport.Opponent opponent)
		{
			SetupBoosts(opponent);
			SetupTechnologies(opponent);
		}

		private void SetupTechnologies(BattleReport.Opponent opponent)
		{
			var reportTechnologies = opponent.Technologies ?? new List<SA.Shared.Logic.Storable.UserLogic.TechnologyInfo>();
			foreach (var technologyInfo in reportTechnologies)
			{
				var technologyParams = GameParams.Instance.GetTechnology(technologyInfo.Id, technologyInfo.Level);
				// Technology ids or levels that GameParams does not know are skipped without any
				// bonus.
				if (technologyParams == null)
					continue;

				// With an Affected list, each tech boost is added once per listed unit. Without
				// one, the boost goes into the global table and so counts for every unit.
				if (technologyParams.Affected != null)
				{
					foreach (var unitId in technologyParams.Affected)
					{
						foreach (var boost in technologyParams.TechBoosts)
						{
							var bonus = GetBoostValue(boost.Value);
							AddUnitBonus(unitId, boost.Key, bonus, _unitTechBonuses);
						}
					}
				}
				else
				{
					foreach (var boost in technologyParams.TechBoosts)
					{
						var bonus = GetBoostValue(boost.Value);
						AddGlobalBonus(boost.Key, bonus, _globalTechBonuses);
					}
				}
			}
		}

		private void SetupBoosts(BattleReport.Opponent opponent)
		{
			var reportBoosts = opponent.Boosts ?? new List<SA.Shared.Logic.Storable.Reports.EntityInfo>();
			foreach (var boost in reportBoosts)
			{
				var boostParams = GameParams.Instance.GetItem(boost.Id);
				if (boostParams == null)
					continue;
				
				// A null or empty Affected means the item buffs all units, so it goes to the
				// global boost table.
				if (!string.IsNullOrEmpty(boostParams.Affected))
					AddUnitBonus(boostParams.Affected, boostParams.BuffType, (decimal)boostParams.Quantity, _unitBoostBonuses);
				else
					AddGlobalBonus(boostParams.BuffType, (decimal)boostParams.Quantity, _globalBoostBonuses);
			}
		}

		/// <summary>
		/// Creates the inner dictionary and the type key at zero when missing, then adds, so
		/// repeated bonuses accumulate; for example 0.1 and then 0.05 give 0.15.
		/// </summary>
		private void AddUnitBonus(string unitId, BoostTypes type, decimal bonus, Dictionary<string, Dictionary<BoostTypes, decimal>> unitBonuses)
		{
			if (!unitBonuses.ContainsKey(unitId))
				unitBonuses[unitId] = new Dictionary<BoostTypes, decimal>();
			if (!unitBonuses[unitId].ContainsKey(type))
				unitBonuses[unitId].Add(type, 0);

			var oldBonus = unitBonuses[unitId][type];
			unitBonuses[unitId][type] = oldBonus + bonus;
		}

		private void AddGlobalBonus(BoostTypes type, decimal bonus, Dictionary<BoostTypes, decimal> globalBonuses)
		{
			if (!globalBonuses.ContainsKey(type))
				globalBonuses.Add(type, 0);

			globalBonuses[type] += bonus;
		}

		/// <summary>
		/// The boost value arrives as an object and is parsed from its string form; text that does
		/// not parse contributes 0.
		/// </summary>
		private decimal GetBoostValue(object value)
		{
			double valueDouble;
			if (!double.TryParse(value.ToString(), out valueDouble))
				return 0;

			return (decimal)valueDouble;
		}

		#region Obsolete methods

		/// <summary>
		/// These overloads without an entity id return 0 whatever the input; only the entity-aware
		/// overloads below apply bonuses.
		/// </summary>
		public long ApplyBonusTo(long value, BoostTypes bonusType)
		{
			return 0;
		}

		public int ApplyBonusTo(int value, BoostTypes bonusType)
		{
			return 0;
		}

		public decimal ApplyBonusTo(decimal value, BoostTypes bonusType)
		{
			return 0;
		}

		#endregion

		public long ApplyBonusTo(long value, BoostTypes bonusType, string entityId)
		{
			// Goes through the decimal overload, and the cast back to long truncates toward zero.
			return (long)ApplyBonusTo((decimal)value, bonusType, entityId);
		}

		public int ApplyBonusTo(int value, BoostTypes bonusType, string entityId)
		{
			return (int)ApplyBonusTo((decimal)value, bonusType, entityId);
		}

		/// <summary>
		/// The result is the unit-specific bonus for entityId plus the global bonus for the type.
		/// Each part is zero when absent.
		/// </summary>
		private decimal GetBonus(BoostTypes bonusType, string entityId, Dictionary<string, Dictionary<BoostTypes, decimal>> unitBonuses, Dictionary<BoostTypes, decimal> globalBonuses)
		{
			var unitBonus = 0m;
			var globalBonus = 0m;

			if (unitBonuses.ContainsKey(entityId) && unitBonuses[entityId].ContainsKey(bonusType))
				unitBonus = unitBonuses[entityId][bonusType];

			if (globalBonuses.ContainsKey(bonusType))
				globalBonus = globalBonuses[bonusType];

			return unitBonus + globalBonus;
		}

		public decimal ApplyBonusTo(decimal value, BoostTypes bonusType, string entityId)
		{
			var techBonus = GetBonus(bonusType, entityId, _unitTechBonuses, _globalTechBonuses);
			var boostBonus = GetBonus(bonusType, entityId, _unitBoostBonuses, _globalBoostBonuses);
			// Combined as (1+tech)(1+boost)-1; for example, tech 0.2 and boost 0.1 give
			// 0.2+0.1+0.02 = 0.32, so 100 becomes 132.
			var bonus = techBonus + boostBonus + techBonus*boostBonus;

			return value + value*bonus;
		}

		public long ApplyTo(long value, BoostTypes bonusType, string entityId)
		{
			// Only tech bonuses are used here. The boosted value is truncated toward zero.
			var bonus = GetBonus(bonusType, entityId, _unitTechBonuses, _globalTechBonuses);
			return (long)(value + value * bonus);
		}
	}
}
