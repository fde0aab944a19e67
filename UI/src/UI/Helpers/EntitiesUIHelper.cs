/*
 * Turns game boost types into what the UI shows for them. GetTechnologyType sorts each boost type
 * into an unlock, military or economics group, and falls back to None. GetFunctionBoostForUI
 * rewrites the caller's value and previousValue in place into display form. It returns a ValueType
 * that tells the caller how to format those two values. The two methods list their boost types
 * separately, so a type can be formatted here and still have no technology group.
 */
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
using QUATELOR.Localization;
using SA.Shared.Logic.Modules.UserLogic.DailyEvents;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using UI.NScreens;
using UI.NScreens.NBuildingScreen;

namespace UI.Helpers
{
	public static class EntitiesUIHelper
	{
		/// <summary>
		/// Group returned by GetTechnologyType; None covers every boost type not named in its
		/// cases.
		/// </summary>
		public enum TechnologyType
		{
			/// <summary>
			/// Unknown type
			/// </summary>
			None = -1,

			/// <summary>
			/// Unlock technology - allows usage/construction of new entities
			/// </summary>
			Unlock = 0,

			/// <summary>
			/// Military technology - affects defense/offense parameters
			/// </summary>
			Military = 1,

			/// <summary>
			/// Economics technology - affects building and production capabilities
			/// </summary>
			Economics = 2
		}

		/// <summary>
		/// Boost types such as EventPointBonus, CooldownTimeDecrease or AllDecreaseFunction match
		/// no case here and come back as None.
		/// </summary>
		public static TechnologyType GetTechnologyType(GameParameters.BoostTypes type)
		{
			switch (type)
			{
				case GameParameters.BoostTypes.UnlocksTechnology:
					return TechnologyType.Unlock;

				case GameParameters.BoostTypes.EspionageAmount:
				case GameParameters.BoostTypes.VisibilityReduce:
				case GameParameters.BoostTypes.Armor:
				case GameParameters.BoostTypes.Shield:
				case GameParameters.BoostTypes.DamageBoost:
					return TechnologyType.Military;

				case GameParameters.BoostTypes.OreMineProduction:
				case GameParameters.BoostTypes.OreStorage:
				case GameParameters.BoostTypes.HeliumStorageExtension:
				case GameParameters.BoostTypes.HeliumCollectorProduction:
				case GameParameters.BoostTypes.OreMineProductionLow:
				case GameParameters.BoostTypes.OreMineProductionHigh:
				case GameParameters.BoostTypes.NebulaMineProduction:
				case GameParameters.BoostTypes.UnitHeliumMaxCostDecrease:
				case GameParameters.BoostTypes.UnitBuildTimeDecrease:
				case GameParameters.BoostTypes.UnitOreMaxCostDecrease:
				case GameParameters.BoostTypes.DiscoveryExpeditionTimeDecrease:
				case GameParameters.BoostTypes.TimeToGetRewardDecrease:
				case GameParameters.BoostTypes.HeliumCargo:
				case GameParameters.BoostTypes.AttackHelium:
					return TechnologyType.Economics;

				default:
					return TechnologyType.None;
			}
		}

		/// <summary>
		/// value and previousValue are ref so the caller gets the converted display values back.
		/// For the percent cases, value must convert to float. level is read only by
		/// AllDecreaseFunction, and forNextLevel only by VisibilityReduce.
		/// </summary>
		public static CommonUIHelpers.ValueType GetFunctionBoostForUI(ref object value, ref object previousValue, GameParameters.BoostTypes boostType, int level, bool forNextLevel = false)
		{
			CommonUIHelpers.ValueType valueType = CommonUIHelpers.ValueType.NotDetermined;

			switch (boostType)
			{
				case GameParameters.BoostTypes.OreMineProduction:
				case GameParameters.BoostTypes.OreStorage:
				case GameParameters.BoostTypes.HeliumStorageExtension:
				case GameParameters.BoostTypes.HeliumCollectorProduction:
				case GameParameters.BoostTypes.OreMineProductionLow:
				case GameParameters.BoostTypes.OreMineProductionHigh:
				case GameParameters.BoostTypes.NebulaMineProduction:
				case GameParameters.BoostTypes.EspionageAmount:
				case GameParameters.BoostTypes.Armor:
				case GameParameters.BoostTypes.DamageBoost:
				case GameParameters.BoostTypes.UnitHeliumMaxCostDecrease:
				case GameParameters.BoostTypes.UnitBuildTimeDecrease:
				case GameParameters.BoostTypes.UnitOreMaxCostDecrease:
				case GameParameters.BoostTypes.Shield:
				case GameParameters.BoostTypes.DiscoveryExpeditionTimeDecrease:
				case GameParameters.BoostTypes.TimeToGetRewardDecrease:
				case GameParameters.BoostTypes.HeliumCargo:
				case GameParameters.BoostTypes.EventPointBonus:
				case GameParameters.BoostTypes.AttackHelium:
					// Fractions become percents rounded to one decimal with banker's rounding, so
					// 0.1234 gives 12.34 and then 12.3; the result is a boxed double.
					value = System.Math.Round(System.Convert.ToSingle(value) * 100, 1, System.MidpointRounding.ToEven);
					// A null previousValue stays null, so callers can tell there is no earlier
					// level to compare; any other value is scaled the same way as value.
					previousValue = previousValue == null ? previousValue : System.Math.Round(System.Convert.ToSingle(previousValue) * 100, 1, System.MidpointRounding.ToEven);
					valueType = CommonUIHelpers.ValueType.Percent;
					break;
				case GameParameters.BoostTypes.CooldownTimeDecrease:
					// The stored value is a multiplier, so its complement is shown: 0.85 gives (1
					// - 0.85) * 100, which rounds to 15 percent.
					value = System.Math.Round((1.0f - System.Convert.ToSingle(value)) * 100, 1, System.MidpointRounding.ToEven);
					previousValue = previousValue == null ? previousValue : System.Math.Round((1.0f - System.Convert.ToSingle(previousValue)) * 100, 1, System.MidpointRounding.ToEven);
					valueType = CommonUIHelpers.ValueType.Percent;
					break;
				case GameParameters.BoostTypes.VisibilityReduce:
					// This type has no before/after comparison, so previousValue is cleared and
					// value becomes a localized text picked by forNextLevel.
					previousValue = null;
					string key = string.Empty;
					if (forNextLevel)
						key += "NTechnology_espionage_before";
					else
						key += "NTechnology_espionage_after";
					value = NLocaleSystem.GetString(key);
					valueType = CommonUIHelpers.ValueType.Text;
					break;
				case GameParameters.BoostTypes.AllDecreaseFunction:
					// This ignores the incoming value and uses level alone. Level 3 gives 600 with
					// previous 400, and level 1 gives 200 with previous 0.
					value = 200 * level;
					previousValue = level > 1 ? 200 * (level - 1) : 0;
					valueType = CommonUIHelpers.ValueType.Percent;
					break;
				case GameParameters.BoostTypes.FindRareShipChance:
					// Here and in the two cases below, only the type is set; value and
					// previousValue come back unchanged.
					valueType = CommonUIHelpers.ValueType.Time;
					break;
				case GameParameters.BoostTypes.SearchVolumeIncrease:
				case GameParameters.BoostTypes.ScanVolumeIncrease:
				case GameParameters.BoostTypes.RecycleVolumeIncrease:
				case GameParameters.BoostTypes.ScoutingVolumeIncrease:
				case GameParameters.BoostTypes.CargoVolumeIncrease:
					valueType = CommonUIHelpers.ValueType.VolumeUnit;
					break;
				default:
					valueType = CommonUIHelpers.ValueType.Number;
					break;
			}

			return valueType;
		}
	}
}
