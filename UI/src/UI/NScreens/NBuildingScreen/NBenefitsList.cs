/*
 * Fills a vertical list with benefit rows for a building or technology level. Caller-supplied
 * special benefits come first, then one row per boost of the next level, then a new-units row when
 * the level has subsequents. When currentLvlParams is given, each boost is compared with the same
 * boost on the current level so its row can show a difference. Resource boosts expand into one row
 * per resource type with a positive amount, with the buff bonus and buff state chosen by the
 * building's specialization. PrepareBenefit normalizes each value through EntitiesUIHelper and
 * passes it, by runtime type, to the matching AddBenefit overload, which creates a row from a
 * prefab and calls that row's Setup.
 */
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
using UI.NScreens.NBuildingScreen.Items;
using QUATELOR.Common;
using QUATELOR.Widgets.Grids;
using SA.ExtensionMethods;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Helpers;
using UI.Helpers;
using UnityEngine;
using ValueType = UI.Helpers.CommonUIHelpers.ValueType;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;

namespace UI.NScreens.NBuildingScreen
{
    public class NBenefitsList : NBaseAutoResizableVerticalList
    {
        /// <summary>
        /// Used for both the new-units check and that row, so both apply the same rule.
        /// </summary>
        private bool _showUnlocksFromPreviousLevels;

        private PrerequisitesParams _model;
        /// <summary>
        /// Rows created by CreateBenefitItem; emptied through OnClear.
        /// </summary>
        private readonly List<NBenefitListItem> _benefits = new List<NBenefitListItem>();

        public void Setup(PrerequisitesParams nextLvlParams,
                          List<SpecialBenefit> specialBenefits,
                          bool forNextLevel = true,
                          PrerequisitesParams currentLvlParams = null,
                          bool showUnlocksFromPreviousLevels = false)
        {
            _showUnlocksFromPreviousLevels = showUnlocksFromPreviousLevels;
            _model = nextLvlParams;
            // Existing rows are cleared before the null check, so a null level leaves the list
            // empty and skips the container refresh.
            Clear();

            if (nextLvlParams == null)
            {
                return;
            }

            Dictionary<GameParameters.BoostTypes, object> boostsJson = null;
            Dictionary<GameParameters.BoostTypes, object> currentBoostsJson = null;
            // Stays Unknown for technologies, so their resource boosts get no buff bonus.
            BuildingParams.SpecializationType specialization = BuildingParams.SpecializationType.Unknown;

            if (nextLvlParams is BuildingParams)
            {
                var buildingParams = (BuildingParams) nextLvlParams;
                boostsJson = buildingParams.BuildingBoosts;
                if (currentLvlParams != null)
                {
                    currentBoostsJson = ((BuildingParams) currentLvlParams).BuildingBoosts;
                }

                // Specialization comes from the current level when it is given, otherwise from the
                // next level.
                specialization = currentLvlParams != null ? ((BuildingParams) currentLvlParams).Specialization : buildingParams.Specialization;
            }
            else if (nextLvlParams is TechnologyParams)
            {
                var techParams = (TechnologyParams) nextLvlParams;
                boostsJson = techParams.TechBoosts;
                if (currentLvlParams != null)
                {
                    currentBoostsJson = ((TechnologyParams) currentLvlParams).TechBoosts;
                }
            }

            // Special benefits are added in the given order, ahead of all boost rows.
            if (specialBenefits != null && specialBenefits.Count > 0)
            {
                foreach (var specialBenefit in specialBenefits)
                {
                    AddBenefit(specialBenefit.Title, specialBenefit.TitleColor, specialBenefit.Value, specialBenefit.ValueColor, specialBenefit.IconInfo);
                }
            }

            foreach (var boost in boostsJson)
            {
                // Fleet repair time boosts never get a row.
                if (boost.Key == GameParameters.BoostTypes.Fleet_RepairTime)
                {
                    continue;
                }
                var boostType = boost.Key;
                object value = boost.Value;

                // GetTitle may return several title and type pairs for one boost.
                Dictionary<string, GameParameters.BoostTypes> benefits = CommonUIHelpers.GetTitle(boostType, value);
                // Created fresh for each boost and only ever given that boost's own type. A
                // Resources boost is therefore expanded once even when GetTitle returns several
                // pairs, while other boosts get a row for every pair.
                List<GameParameters.BoostTypes> processedTypes = new List<GameParameters.BoostTypes>();
                foreach (var benefit in benefits)
                {
                    if (processedTypes.Contains(boostType))
                    {
                        continue;
                    }

                    bool buildingIsActuallyInSpecialized = false;
                    if (value is Resources)
                    {
                        Resources resources = (Resources) value;
                        processedTypes.Add(boostType);

                        foreach (Resources.Type resType in Enum.GetValues(typeof(Resources.Type)).Cast<Resources.Type>())
                        {
                            // Resource types with a zero or negative amount get no row.
                            if (resources.GetValue(resType) > 0)
                            {
                                float buffBonusValue = 0f;

                                // A single-entry dictionary holds the per-resource title so it can
                                // be passed as a pair through ElementAt(0).
                                Dictionary<string, GameParameters.BoostTypes> titlePair =
                                    new Dictionary<string, GameParameters.BoostTypes>() {
                                        {CommonUIHelpers.GetResourceTitle(benefit.Value, resType), benefit.Value}
                                    };

                                if (specialization == BuildingParams.SpecializationType.MetalMine)
                                {
                                    buffBonusValue = BuffsHelper.TryGetBonusByResourceType(resType, BuffsHelper.MineResourcesBoosts);
                                    // Enum.Parse needs a BoostTypes member named "MineBoost"
                                    // followed by the resource type name, e.g. MineBoostMetal for
                                    // Metal; otherwise it throws.
                                    var mineBoostType = (GameParameters.BoostTypes) Enum.Parse(typeof(GameParameters.BoostTypes), "MineBoost" + resType);
                                    buildingIsActuallyInSpecialized = BuffsHelper.IsAnyBuffsOfTypeIsActive(mineBoostType);
                                }

                                if (specialization == BuildingParams.SpecializationType.Storage)
                                {
                                    // Storage and bunker use their own bonus tables and a single
                                    // active-buff check shared by all resource types.
                                    buffBonusValue = BuffsHelper.TryGetBonusByResourceType(resType, BuffsHelper.StoreResourcesBoosts);
                                    buildingIsActuallyInSpecialized = BuffsHelper.IsAnyBuffsOfTypeIsActive(GameParameters.BoostTypes.Resource_StorageCapacity);
                                }

                                if (specialization == BuildingParams.SpecializationType.Bunker)
                                {
                                    buffBonusValue = BuffsHelper.TryGetBonusByResourceType(resType, BuffsHelper.BunkerResourcesBoosts);
                                    buildingIsActuallyInSpecialized = BuffsHelper.IsAnyBuffsOfTypeIsActive(GameParameters.BoostTypes.Resource_ReservAll);
                                }

                                // A current level without the same boost key gives a previous
                                // value of 0.
                                PrepareBenefit(titlePair.ElementAt(0), resources.GetValue(resType), string.Empty,
                                    nextLvlParams.Level,
                                    // previousValue isn't null only when current level isn't 1.
                                    // In this case we have to show a diff between values on different levels
                                    previousValue: currentLvlParams != null && currentBoostsJson.TryGetValue(boostType, out var prevBoost) ? ((Resources) prevBoost).GetValue(resType) : 0,
                                    forNextLevel: forNextLevel, buffBonusValue, buildingIsActuallyInSpecialized);
                            }
                        }
                    }
                    else
                    {
                        // Non-resource boosts take their bonus by boost type and are never flagged
                        // as buff-active.
                        float buffBonusValue = BuffsHelper.TryGetBonusByParameterType(boostType);
                        PrepareBenefit(benefit, value, string.Empty,
                            nextLvlParams.Level,
                            // previousValue isn't null only when current level isn't 1.
                            // In this case we have to show a diff between values on different levels
                            previousValue: currentLvlParams != null && currentBoostsJson.TryGetValue(boostType, out var prevValue) ? prevValue : null,
                            forNextLevel: forNextLevel, buffBonusValue, buildingIsActuallyInSpecialized);
                    }
                }
            }

            // The new-units row comes last, after every boost row.
            if (GameParams.Helper.HasSubsequents(_model, _showUnlocksFromPreviousLevels))
            {
                AddBenefit(_model);
            }
            
            // Refreshes this container and its parents after all rows are added.
            Container.RefreshThisAndParentContainers();
        }

        protected override void OnClear()
        {
            _benefits.Clear();
        }

        private void PrepareBenefit(KeyValuePair<string, GameParameters.BoostTypes> title,
                                    object value,
                                    string bonusDescription,
                                    int level,
                                    object previousValue = null,
                                    bool forNextLevel = true,
                                    float boost = 0,
                                    bool isBuffActive = false)
        {
            // May rewrite both value and previousValue, and returns how they should be displayed.
            var valueType = EntitiesUIHelper.GetFunctionBoostForUI(ref value, ref previousValue, title.Value, level, forNextLevel);

            // A zero value of any numeric type produces no row.
            if (value is long longVal)
            {
                if (longVal == 0)
                {
                    return;
                }

                // Unboxing requires previousValue to hold exactly the same numeric type as value.
                // A null previous value becomes 0, which the row treats as no previous level.
                AddBenefit(title, longVal, bonusDescription, boost, previousValue != null ? (long) previousValue : 0, valueType, isBuffActive);
            }
            else if (value is int intVal)
            {
                if (intVal == 0)
                {
                    return;
                }

                AddBenefit(title, intVal, bonusDescription, boost, previousValue != null ? (int) previousValue : 0, valueType, isBuffActive);
            }
            else if (value is double doubleVal)
            {
                if (Math.Abs(doubleVal) < double.Epsilon)
                {
                    return;
                }

                AddBenefit(title, doubleVal, bonusDescription, boost, previousValue != null ? (double) previousValue : 0, valueType, isBuffActive);
            }
            else if (value is float floatVal)
            {
                if (Mathf.Abs(floatVal) < float.Epsilon)
                {
                    return;
                }

                AddBenefit(title, floatVal, bonusDescription, boost, previousValue != null ? (float) previousValue : 0, valueType, isBuffActive);
            }
            else if (value is string text)
            {
                // A string value becomes a plain title row that shows the string itself.
                AddBenefit(text);
            }
            else if (valueType == ValueType.PassiveAbility)
            {
                // A passive ability shows only its title.
                AddBenefit(title);
            }
            else
            {
                // Any other value type is logged and gets no row.
                Debug.LogError("Unidentified Json type");
            }
        }
        

        private void AddBenefit(KeyValuePair<string, GameParameters.BoostTypes> stringBoostKvp)
        {
            var item = CreateBenefitItem();

            item.Setup(stringBoostKvp.Key);
        }

        private void AddBenefit(string value)
        {
            var item = CreateBenefitItem();

            item.Setup(value);
        }

        private void AddBenefit(string title, Color titleColor, string value, Color valueColor, IconAndAtlas iconInfo)
        {
            var item = CreateBenefitItem();

            item.Setup(title, titleColor, value, valueColor, iconInfo);
        }
        
        private void AddBenefit<T>(KeyValuePair<string, GameParameters.BoostTypes> stringBoostKvp,
                                   T value,
                                   string bonusDescription,
                                   float boost,
                                   T prevValue = default,
                                   ValueType valueType = ValueType.NotDetermined,
                                   bool isBuffActive = false)
            where T : struct, IEquatable<T>
        {
            var item = CreateBenefitItem();
            item.Setup(stringBoostKvp, value, bonusDescription, boost, prevValue, valueType, isBuffActive);
        }

        private void AddBenefit(EntityParams entity)
        {
            var item = CreateBenefitItem();
            item.Setup(entity, _showUnlocksFromPreviousLevels);
        }

        private NBenefitListItem CreateBenefitItem()
        {
            // Rows are created from this prefab path by the base list, then activated and tracked.
            var item = (NBenefitListItem) CreateItem("QUATELORScreens/BuildingScreen/Items/BenefitListItem");
            item.gameObject.SetActive(true);
            _benefits.Add(item);
            return item;
        }
    }
}
