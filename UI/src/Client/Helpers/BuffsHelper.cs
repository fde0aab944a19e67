/*
 * Answers UI questions about the current user's buffs and bonuses by reading the running game
 * client's buff list and bonus store. Three public maps tie each resource type to the boost for
 * its mine output, store volume or bunker volume. TryGetBonusByResourceType reads the bonus from
 * whichever map the caller passes. A private map likewise turns a per-hour parameter into the
 * speed boost whose bonus applies to it. The other methods filter, count or group the buff list,
 * and GetBuffCategory sorts boost types into display categories.
 */
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Parameters.GameParameters;
using static SA.Shared.Logic.Storable.UserLogic.Resources;

namespace Client.Helpers
{
    public static class BuffsHelper
    {
        /// <summary>
        /// Each resource has its own mine efficiency boost. Pass this map to
        /// TryGetBonusByResourceType to read it.
        /// </summary>
        public static readonly Dictionary<Type, BoostTypes> MineResourcesBoosts = new Dictionary<Type, BoostTypes>()
        {
            { SA.Shared.Logic.Storable.UserLogic.Resources.Type.Metal, BoostTypes.FinancesMineProductionEfficiency },
            { SA.Shared.Logic.Storable.UserLogic.Resources.Type.Polymer, BoostTypes.ScienceMineProductionEfficiency },
            { SA.Shared.Logic.Storable.UserLogic.Resources.Type.AM, BoostTypes.JointsMineProductionEfficiency }
        };

        /// <summary>
        /// All three resources share one boost, so their store bonuses are always equal.
        /// </summary>
        public static readonly Dictionary<Type, BoostTypes> StoreResourcesBoosts = new Dictionary<Type, BoostTypes>()
        {
            { SA.Shared.Logic.Storable.UserLogic.Resources.Type.Metal, BoostTypes.StorageAndBaseVolume },
            { SA.Shared.Logic.Storable.UserLogic.Resources.Type.Polymer, BoostTypes.StorageAndBaseVolume },
            { SA.Shared.Logic.Storable.UserLogic.Resources.Type.AM, BoostTypes.StorageAndBaseVolume }
        };
        
        /// <summary>
        /// As with storage, a single bunker boost covers every resource.
        /// </summary>
        public static readonly Dictionary<Type, BoostTypes> BunkerResourcesBoosts = new Dictionary<Type, BoostTypes>()
        {
            { SA.Shared.Logic.Storable.UserLogic.Resources.Type.Metal, BoostTypes.BunkerStorageVolumeAndHeavyShipStorageVolume },
            { SA.Shared.Logic.Storable.UserLogic.Resources.Type.Polymer, BoostTypes.BunkerStorageVolumeAndHeavyShipStorageVolume },
            { SA.Shared.Logic.Storable.UserLogic.Resources.Type.AM, BoostTypes.BunkerStorageVolumeAndHeavyShipStorageVolume }
        };

        /// <summary>
        /// Keys are per-hour parameters, and values are the speed boosts whose bonus
        /// TryGetBonusByParameterType reports for them.
        /// </summary>
        static readonly Dictionary<BoostTypes, BoostTypes> _paramToBoostMap = new Dictionary<BoostTypes, BoostTypes>
        {
            {BoostTypes.DefenseBaseRepairPerHour, BoostTypes.DefenseRepairInstallationSpeed},
            {BoostTypes.HeavyDefensesBaseRepairPerHour,  BoostTypes.HeavyRepairInstallationSpeed},
            {BoostTypes.TrophyFlagHourlyConstruction, BoostTypes.TrophyFlagConstructionSpeed},
            {BoostTypes.TrophyFlagHourlyRepair, BoostTypes.TrophyFlagRepairSpeed},
        };

        /// <summary>
        /// Returns the matching buff with the most remaining time. It returns null when nothing
        /// matches, or when every match has zero or less time left. An empty affected value turns
        /// off the affected filter.
        /// </summary>
        public static Buff GetLongestBuff(BoostTypes type, string affected = "")
        {
            double longest = 0f;
            Buff result = null;
            foreach (var buff in GameClient.Instance.User.Buffs.BuffList)
            {
                if (buff.Params.BuffType != type) continue;
                if (!string.IsNullOrEmpty(affected) && buff.Params.Affected != affected) continue;
                // Strict greater-than keeps the earlier buff on a tie. For example, two matches
                // with 30 s left each give the first one.
                if (!(buff.Timeline.RemainingTime.TotalSeconds > longest)) continue;
                result = buff;
                longest = buff.Timeline.RemainingTime.TotalSeconds;
            }
            return result;
        }

        public static bool HasBuffs()
        {
            return GameClient.Instance.User.Buffs.BuffList.Count > 0;
        }

        public static int BuffCountInCategory(BuffCategory category)
        {
            // With no client, the count is 0 instead of reading the buff list.
            if (GameClient.Instance == null) return 0;
            return GameClient.Instance.User.Buffs.BuffList.Count((z) => z.GetBuffCategory() == category);
        }

        /// <summary>
        /// Two buffs of the same type add only one entry to the set.
        /// </summary>
        public static HashSet<BoostTypes> GetActiveBuffsTypes()
        {
            var buffTypes = new HashSet<BoostTypes>();

            foreach (var buffData in GameClient.Instance.User.Buffs.BuffList)
            {
                buffTypes.Add(buffData.Params.BuffType);
            }

            return buffTypes;
        }

        public static HashSet<BuffCategory> GetActiveBuffsCategories()
        {
            var buffCategories = new HashSet<BuffCategory>();

            foreach (var buffData in GameClient.Instance.User.Buffs.BuffList)
            {
                buffCategories.Add(buffData.GetBuffCategory());
            }

            return buffCategories;
        }

        /// <summary>
        /// True when the item's quantity is above the user's current buff value for the same type
        /// and target. A null Affected is looked up as an empty string.
        /// </summary>
        public static bool IsBuffMoreValuable(ItemParams param)
        {
            decimal currentQuantity = GameClient.Instance.User.Buffs.NGetBuff(param.BuffType, param.Affected ?? string.Empty, 0m);

            // The comparison is done in float. For example, quantity 0.2 against a current 0.1 is
            // true, while equal values give false.
            return param.Quantity > (float)currentQuantity;
        }

        /// <summary>
        /// First buff whose item id matches, or null.
        /// </summary>
        public static Buff GetBuffForItem(string itemId)
        {
            return GameClient.Instance.User.Buffs.BuffList.FirstOrDefault(buff => buff.Params.Id == itemId);
        }
        
        public static bool IsAnyBuffsOfTypeIsActive(BoostTypes type)
        {
            return GameClient.Instance.User.Buffs.BuffList.Any(z => z.Params.BuffType == type);
        }

        /// <summary>
        /// First buff of this type in list order, or null. Unlike GetLongestBuff, it ignores
        /// remaining time.
        /// </summary>
        public static Buff TryGetActiveBuffByType(BoostTypes type)
        {
            return GameClient.Instance.User.Buffs.BuffList.Find(z => z.Params.BuffType == type);
        }

        /// <summary>
        /// Returns 0 when the passed map has no entry for the resource. Otherwise it returns the
        /// user's bonus for the mapped boost, converted from decimal to float.
        /// </summary>
        public static float TryGetBonusByResourceType(SA.Shared.Logic.Storable.UserLogic.Resources.Type resourceType, IDictionary<SA.Shared.Logic.Storable.UserLogic.Resources.Type, BoostTypes> boosts)
        {
            if (boosts.ContainsKey(resourceType))
            {
                return (float)GameClient.Instance.User.Bonuses.GetBonus(boosts[resourceType], null, 0m);
            }
            return 0.0f;
        }

        /// <summary>
        /// Returns 0 for parameters not in the private map. For example, DefenseBaseRepairPerHour
        /// reads the DefenseRepairInstallationSpeed bonus.
        /// </summary>
        public static float TryGetBonusByParameterType(BoostTypes targetParamType)
        {
            if (_paramToBoostMap.ContainsKey(targetParamType))
            {
                BoostTypes boostType = _paramToBoostMap[targetParamType];
                return (float)GameClient.Instance.User.Bonuses.GetBonus(boostType, null, 0m);
            }
            return 0.0f;
        }

        /// <summary>
        /// Any boost type without a case, such as StorageAndBaseVolume, falls into Unknown.
        /// </summary>
        public static BuffCategory GetBuffCategory(BoostTypes type)
        {
            switch (type)
            {
                case BoostTypes.Unknown:
                    return BuffCategory.Unknown;

                case BoostTypes.BattleRatingCalculation:
                case BoostTypes.BattleRatingCalculationPerLevel:
                case BoostTypes.PlanetRatingCalculation:
                case BoostTypes.PlanetRatingCalculationPerLevel:
                    return BuffCategory.Rating;

                case BoostTypes.FinancesMineProductionEfficiency:
                case BoostTypes.JointsMineProductionEfficiency:
                case BoostTypes.ScienceMineProductionEfficiency:
                    return BuffCategory.Resources;

                case BoostTypes.StorageVolume:
                case BoostTypes.BunkerStorageVolume:
                case BoostTypes.PlanetDefenseBoostBuff:
                case BoostTypes.PlanetShieldBoostBuff:
                    return BuffCategory.Boost;

                case BoostTypes.ClanCredits:
                    return BuffCategory.Corporation;

                default:
                    return BuffCategory.Unknown;
            }
        }
    }
}
