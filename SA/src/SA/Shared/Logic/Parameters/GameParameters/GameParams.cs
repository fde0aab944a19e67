/*
 * Holds the game's tuning data and answers lookups over it: building and technology tables keyed
 * by id and then level, unit and item definitions, resource weights and many numeric coefficients.
 * Constructing an instance registers it as the static Instance and clears the cached helper, so
 * Instance and Helper follow the most recently constructed object. Unit, item and technology
 * lookups by id return null on a miss. The price and budget methods turn a Resources value into
 * one abstract number through ResourceValues, so that map must hold every resource type they read
 * before they are called. GetTechnologiesFromBudget memoizes its result per budget under a lock.
 */
namespace SA.Shared.Logic.Parameters.GameParameters
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using SA.Common;
    using SA.Common.Versioning;
    using SA.Shared.Logic.Modules.UserLogic.Flights;
    using SA.Shared.Logic.Storable.Corporations;
    using SA.Shared.Logic.Storable.Planet;
    using SA.Shared.Logic.Storable.Reports;
    using SA.Shared.Logic.Storable.UserLogic;
    using SA.Shared.Logic.Parameters;

    // ReSharper disable once ClassTooBig
    public class GameParams : BaseParams
    {
        /// <summary>
        /// Clears the static helper cache so the next Helper access builds a helper around this new
        /// object rather than one bound to a previous Instance. RequireResearchManualApplication
        /// has a private setter, so this constructor is the only place in the class that sets it.
        /// </summary>
        public GameParams()
        {
            _helper = null;
            Instance = this;
            RequireResearchManualApplication = false;
        }

        /// <summary>
        /// Outer key is the building id and inner key is the level. The lookups below assume each
        /// inner map holds one BuildingParams per level.
        /// </summary>
        public Dictionary<string, Dictionary<int, BuildingParams>> Buildings { get; set; }
        public Dictionary<string, Dictionary<int, TechnologyParams>> Technologies { get; set; }
        public Dictionary<string, int> FirstPlanetStartBuildings { get; set; }
        public Dictionary<string, int> FirstPlanetStartUnits { get; set; }
        /// <summary>
        /// Searched linearly by Id in list order, so with duplicate ids the first entry wins in
        /// GetUnitParams.
        /// </summary>
        public List<UnitParams> Units;
        public float RefundUnitProduction;
        public Dictionary<string, ItemParams> Items;
        /// <summary>
        /// With these defaults a rally starts with 4 slots, can grow to 10, and each extra slot
        /// costs 200.
        /// </summary>
        public int RallyMaxSlotCount { get; set; } = 10;
        public int RallyDefaultSlotCount { get; set; } = 4;
        public int RallySlotCost { get; set; } = 200;

        public List<SharedColor> CorporationBannerColors { get; set; }

        public Resources DefaultPlanetResourcesCapacity { get; set; }

        #region temporary
        public decimal DebrisPercent { get; set; }
        public float RessurectedPercentDefence { get; set; }
        public int PlanetFxDestroyedMaximumS { get; set; }
        public int PlanetFxDestroyedMinimumS { get; set; }
        public string TwcRewardItem { get; set; }
        public Dictionary<int, List<ReportEntityType>> LevelsForReportEntityTypes { get; set; }
        public int TwcUnitExpirationM;

        /// <summary>
        /// Returns the entity types unlocked at every level from 1 up to and including the given
        /// level, concatenated in ascending level order. Levels with no entry are skipped, and a
        /// level below 1 yields an empty list. For example, with entries for levels 1 and 3, level
        /// 3 returns level 1's types followed by level 3's types, and duplicates across levels are
        /// kept.
        /// </summary>
        public List<ReportEntityType> GetEntityTypesOnLevel(int level)
        {
            var res = new List<ReportEntityType>();
            for (var i = 1; i <= level; i++)
            {
                List<ReportEntityType> entityTypes;
                LevelsForReportEntityTypes.TryGetValue(i, out entityTypes);
                if (entityTypes != null)
                {
                    res.AddRange(entityTypes.ToList());
                }
            }

            return res;
        }

        public float DefenderUnitsRessurectionPercent;
        public float AtackerUnitsRessurectionPercent;
        public float DebugTimeMultiplier;
        public bool UseServerQuadTree;
        public float MinPositionShift;
        public float MaxPositionShift;
        public float GlobalPowerFactor { get; set; }
        public decimal FleetPowerFactor { get; set; }
        public decimal FirepowerFromPriceCoeff { get; set; }
        public float Metal2Power { get; set; }
        public float Polymer2Power { get; set; }
        public float AM2Power { get; set; }
        public decimal KHp { get; set; }
        public decimal CivilK { get; set; }
        public double BuildingPowerLCoef
        {
            get;
            set;
        }
        public double BuildingPowerPCoef
        {
            get;
            set;
        }

        public int FleetPresetSlotCost { get; set; }
        public int BookmarkSlotCost { get; set; }
        public int BookmarkDefaultSlotCount { get; set; }

        public double TechPowerLCoef
        {
            get;
            set;
        }
        public double TechPowerPCoef
        {
            get;
            set;
        }
        public float ProbeSpeed { get; set; }
        public decimal GlobalDistanceCoef { get; set; }
        public float MinSpeedFactor { get; set; }
        public int FlightMinTimeS { get; set; }
        public byte BuildingProcessesLimit { get; set; }
        public byte ResearchProcessesLimit { get; set; }
        public byte FleetProcessesLimit { get; set; }
        public bool LimitAttacksByPower { get; set; }
        public float AttackPowerLimiter { get; set; }
        public float NpcPowerLimiter
        {
            get;
            set;
        }
        public float NpcMatchmakingPowerTarget
        {
            get;
            set;
        }

        public float OfflineResourcesRateReduceFactor { get; set; }

        public bool UseSameFlightTimeOnReturn { get; set; }
        public float BunkerFuelDiscount { get; set; }
        public int FleetEspionageTechLevelRequirement { get; set; }
        public bool RequireResearchManualApplication { get; private set; }
        public int MinNicknameSize { get; set; }
        public int MaxNicknameSize { get; set; }
        public double TransportFee { get; set; }
        public int BattleTimelineDuration { get; set; }
        public int CorporationMaxSize {
            get;
            set;
        }
        public Dictionary<int, long> CorporationMembersTiers { get; set; }

        /// <summary>
        /// Takes the largest tier key, or 1 when CorporationMembersTiers is empty; DefaultIfEmpty
        /// keeps Max from throwing on an empty sequence.
        /// </summary>
        public int GetMaxCorporationEfficiencyTier()
        {
            return CorporationMembersTiers.Select(cmt => cmt.Key).DefaultIfEmpty(1).Max();
        }

        /// <summary>
        /// Mirrors the maximum: takes the smallest tier key, or 1 when there are no tiers.
        /// </summary>
        public int GetMinCorporationEfficiencyTier()
        {
            return CorporationMembersTiers.Select(cmt => cmt.Key).DefaultIfEmpty(1).Min();
        }


        public int PremiumWarpBeaconActivationCost { get; set; }
        public int AggressorStatusCooldownM { get; set; }
        /// <summary>
        /// Converts the stored minute count on every read, so a value of 90 gives 1 hour 30
        /// minutes.
        /// </summary>
        public TimeSpan AggressorStatusCooldown
        {
            get { return TimeSpan.FromMinutes(AggressorStatusCooldownM); }
        }

        public EnvironmentType Environment { get; set; }

        #endregion

        /// <summary>
        /// Set by the constructor to the latest constructed object and cleared by Reset; it is null
        /// until a GameParams has been constructed.
        /// </summary>
        public static GameParams Instance { get; private set; }

        /// <summary>
        /// Built lazily from Instance on first access and then cached. Only the constructor clears
        /// the cache, so a helper created before Reset keeps pointing at the old parameters until
        /// another GameParams is constructed.
        /// </summary>
        public static GameParamsHelper Helper { get { return _helper ?? (_helper = new GameParamsHelper(Instance)); } }

        /// <summary>
        /// Clears Instance only; the cached helper field is left unchanged.
        /// </summary>
        public static void Reset()
        {
            Instance = null;
        }

        public float ResourcesToPremium { get; set; }
        public double TWCDiscountCoef { get; set; }
        public double TWCMoveCoef { get; set; }
        public double EspPowerCoef { get; set; }
        public double EspLinearCoef { get; set; }
        public double TWCTimeCoef { get; set; }
        public double TWCAmToMetalCoef { get; set; }
        public double TWCPolyToMetalCoef { get; set; }
        public int MaxPlaceInEventForNotifications { get; set; }
        public int MaxCloseParticipantsForNotifications { get; set; }
        public int MaxFarParticipantsForNotifications { get; set; }
        public int TimeToAlmostFinishedNotificationM { get; set; }
        public TriggerableRewardParam[] TriggerableRewards { get; set; }
        public int RateUsScreenStarsNeeded { get; set; }
        public int RateUsScreenReward { get; set; }
        public int RateUsScreenCooldownM { get; set; }
        public ItemInfo[] MergeReward { get; set; }

        /// <summary>
        /// Returns the first unit whose Id matches, or null when Units is null or nothing matches.
        /// </summary>
        public UnitParams GetUnitParams(string id)
        {
            return Units == null
                       ? null
                       : Units.FirstOrDefault(unit => unit.Id == id);
        }

        /// <summary>
        /// Keeps the order of Units, so the ids come back in definition order.
        /// </summary>
        public List<string> GetUnitsIdsBy(UnitParams.CategoryType unitType)
        {
            return Units
                .Where(unitParams => unitParams.Category == unitType)
                .Select(unitParams => unitParams.Id)
                .ToList();
        }

        public List<UnitParams> GetUnitsParamsByType(UnitParams.CategoryType unitType)
        {
            return Units
                .Where(x => x.Category == unitType)
                .ToList();
        }

        /// <summary>
        /// Attack missions take every combat unit; both espionage kinds take civil spy units, and
        /// transport takes civil cargo units. Any other mission type gets a new empty list.
        /// </summary>
        public List<UnitParams> GetUnitsParamsByMissionType(FlightMissionType missionType)
        {
            switch (missionType)
            {
                case FlightMissionType.Attack:
                    return GetUnitsParamsByType(UnitParams.CategoryType.Combat);
                case FlightMissionType.GeneralEspionage:
                case FlightMissionType.FleetEspionage:
                    return GetUnitsBy(UnitParams.CategoryType.Civil, UnitParams.SpecializationType.Spy);
                case FlightMissionType.Transport:
                    return GetUnitsBy(UnitParams.CategoryType.Civil, UnitParams.SpecializationType.Cargo);
                default:
                    return new List<UnitParams>();
            }
        }

        public List<UnitParams> GetUnitsBy(UnitParams.CategoryType unitType, UnitParams.SpecializationType specialization)
        {
            return Units
                .Where(unitParams =>
                       unitParams.Category == unitType
                       && unitParams.Specialization == specialization)
                .ToList();
        }

        public List<string> GetUnitsIdsBy(UnitParams.CategoryType unitType, UnitParams.SpecializationType specialization)
        {
            return Units
                .Where(unitParams =>
                       unitParams.Category == unitType
                       && unitParams.Specialization == specialization)
                .Select(unitParams => unitParams.Id)
                .ToList();
        }

        /// <summary>
        /// Null covers both an unknown ship id and a known ship without rapid fires, so callers
        /// cannot tell the two apart.
        /// </summary>
        public UnitParams.RapidFire[] GetRapidFiresFor(string shipId)
        {
            UnitParams unitParams = GetUnitParams(shipId);
            return unitParams == null ? null : unitParams.RapidFires;
        }

        /// <summary>
        /// Inverts the rapid-fire table. For each unit that has an entry aimed at shipId, only the
        /// first such entry is taken, and its Id is set to the attacking unit's id. The resulting
        /// list therefore names the attackers of shipId rather than its targets.
        /// </summary>
        public List<UnitParams.RapidFire> GetRapidFiresAgainst(string shipId)
        {
            var rapidFires = new List<UnitParams.RapidFire>();
            foreach (UnitParams unit in Units)
            {
                if (unit == null || unit.RapidFires == null || unit.RapidFires.Length == 0)
                {
                    continue; // ignore units which aren't defined or which don't have rapid fires
                }

                // skip the unit if it doesn't have a rapid fire towards this shipId
                if (!unit.RapidFires.Any(q => q.Id == shipId)) continue;

                UnitParams.RapidFire rapidFireAgainstThis = unit.RapidFires.First(q => q.Id == shipId);
                rapidFireAgainstThis.Id = unit.Id;

                // but this unit has a rapid fire towards it!!                
                rapidFires.Add(rapidFireAgainstThis);
            }

            return rapidFires;
        }

        /// <summary>
        /// Returns the Damage of the attacker's first entry aimed at the target's id. It returns 0
        /// when either unit is null or the attacker has no rapid fires, and the default value when
        /// no entry targets that id.
        /// </summary>
        public long GetRapidFire(UnitParams attacker, UnitParams target)
        {
            if (attacker == null || target == null || attacker.RapidFires == null)
            {
                return 0;
            }

            return attacker.RapidFires
                           .Where(rapidFire => rapidFire.Id == target.Id)
                           .Select(rapidFire => rapidFire.Damage)
                           .FirstOrDefault();
        }

        public ItemParams GetNoviceShieldItemParams()
        {
            return GetItem("Shield_Novice");
        }

        /// <summary>
        /// Uses TryGetValue so an unknown id yields null instead of a KeyNotFoundException.
        /// </summary>
        public ItemParams GetItem(string id)
        {
            ItemParams item;
            return Items.TryGetValue(id, out item) ? item : null;
        }


        /// <summary>
        /// A null handler makes this a no-op; otherwise units are visited in list order.
        /// </summary>
        public void ForEachUnit(Action<UnitParams> handler)
        {
            if (handler == null)
                return;

            foreach (UnitParams unit in Units)
            {
                handler(unit);
            }
        }

        public void ForEachItem(Action<ItemParams> handler)
        {
            if (handler == null)
                return;

            foreach (var item in Items)
            {
                handler(item.Value);
            }
        }

        /// <summary>
        /// Buildings are checked first, so if a building and a technology share an id and level,
        /// the building is returned. Null results from both tables give null.
        /// </summary>
        public PrerequisitesParams GetEntity(string id, int level)
        {
            BuildingParams building = GetBuilding(id, level);
            if (building != null)
            {
                return building;
            }

            TechnologyParams technology = GetTechnology(id, level);
            return technology;
        }
        public BuildingParams GetBuilding(string id, int level)
        {
            Dictionary<int, BuildingParams> buildingLevels = GetFirstBuildingBy(id);
            return buildingLevels == null ? null : buildingLevels.GetValueOrDefault(level);
        }

        /// <summary>
        /// Falls back to the entry with the highest Level property when the requested level has no
        /// entry. For example, with levels 1 to 5 defined, asking for level 9 returns level 5. The
        /// fallback sorts by BuildingParams.Level, not by the dictionary key.
        /// </summary>
        public BuildingParams GetBuildingOrMaxLevel(string id, int level)
        {
            Dictionary<int, BuildingParams> buildingLevels = GetFirstBuildingBy(id);
            if (buildingLevels == null)
            {
                return null;
            }

            BuildingParams buildingParams = buildingLevels.GetValueOrDefault(level);
            if (buildingParams != null)
            {
                return buildingParams;
            }

            return buildingLevels.Values
                .OrderByDescending(b => b.Level)
                .FirstOrDefault();
        } 

        /// <summary>
        /// Resolves the specialization through GetFirstBuildingBy, so only the first building group
        /// with that specialization is consulted.
        /// </summary>
        public BuildingParams GetBuilding(BuildingParams.SpecializationType type, int level)
        {
            Dictionary<int, BuildingParams> buildingLevels = GetFirstBuildingBy(type);
            if (buildingLevels == null)
            {
                return null;
            }

            BuildingParams buildingParams;
            return buildingLevels.TryGetValue(level, out buildingParams) ? buildingParams : null;
        }

        public Dictionary<int, BuildingParams> GetBuildingLevelsInfo(string id)
        {
            return GetFirstBuildingBy(id);
        }

        private Dictionary<int, BuildingParams> GetFirstBuildingBy(string id)
        {
            return Buildings.GetValueOrDefault(id);
        }

        /// <summary>
        /// Walks Buildings in dictionary enumeration order and collects the matching levels of the
        /// first building group that has any level with this specialization. Levels of that group
        /// with another specialization are left out. The outer loop stops after that group, so
        /// later buildings with the same specialization are ignored. Returns null when no level
        /// matches anywhere.
        /// </summary>
        public Dictionary<int, BuildingParams> GetFirstBuildingBy(BuildingParams.SpecializationType type)
        {
            Dictionary<int, BuildingParams> result = null;
            bool setted = false;

            foreach (Dictionary<int, BuildingParams> exBuilding in Buildings.Values)
            {
                foreach (KeyValuePair<int, BuildingParams> exBuildingLevel in exBuilding)
                {
                    if (exBuildingLevel.Value.Specialization != type) continue;
                    // The result map is created lazily on the first match, which keeps the return
                    // value null when nothing matches.
                    if (!setted)
                    {
                        result = new Dictionary<int, BuildingParams>();
                    }
                    setted = true;
                    result.Add(exBuildingLevel.Key, exBuildingLevel.Value);
                }

                if (setted)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Counts every level entry of this specialization across all buildings rather than reading
        /// a level number. One building with levels 1 to 10 gives 10, but two buildings sharing the
        /// specialization with 5 levels each also give 10.
        /// </summary>
        public int GetMaxBuildingLevel(BuildingParams.SpecializationType type)
        {
            return Buildings
                .Values
                .SelectMany(b => b.Values)
                .Count(b => b.Specialization == type);
        }
        
        public void ForEachBuildingId(Action<string> handler)
        {
            if (handler == null)
                return;

            foreach (KeyValuePair<string, Dictionary<int, BuildingParams>> building in Buildings)
            {
                handler(building.Key);
            }
        }

        /// <summary>
        /// Null or empty ids are rejected before the dictionary lookup; an unknown id or level also
        /// yields null.
        /// </summary>
        public TechnologyParams GetTechnology(string id, int level)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }

            Technologies.TryGetValue(id, out Dictionary<int, TechnologyParams> technologyLevels);
            if (technologyLevels == null)
            {
                return null;
            }

            TechnologyParams technologyParams;
            return technologyLevels.TryGetValue(level, out technologyParams) ? technologyParams : null;
        }

        /// <summary>
        /// Buys levels one after another starting at fromLevel while the cumulative abstract cost
        /// still fits, and returns the last affordable level. For example, with a budget of 100 and
        /// level costs of 30, 50 and 40, it pays 30 (70 left), pays 50 (20 left), then stops at 40,
        /// returning the second level. It returns null when the first level is unaffordable or
        /// fromLevel exceeds the level count.
        /// </summary>
        public TechnologyParams GetMaxAvailableTechnology(string techId, int fromLevel, double availableAbstractResource)
        {
            TechnologyParams result = null;
            double resourceLeft = availableAbstractResource;
            Dictionary<int, TechnologyParams> levels = Technologies.GetValueOrDefault(techId);
            if (levels == null)
            {
                return null;
            }

            // The loop bound uses the number of levels, so level keys are expected to run
            // contiguously from 1; the indexer below throws on a gap.
            for (int lvl = fromLevel; lvl <= levels.Count; lvl++)
            {
                TechnologyParams lvlParams = levels[lvl];
                double cost = CalculateAbstractPrice(lvlParams.Resources);
                if (cost <= resourceLeft)
                {
                    resourceLeft -= cost;
                    result = lvlParams;
                }
                else
                {
                    break;
                }
            }

            return result;
        }

        public void ForEachTechnologyId(Action<string> handler)
        {
            if (handler == null)
                return;

            foreach (KeyValuePair<string, Dictionary<int, TechnologyParams>> technology in Technologies)
            {
                handler(technology.Key);
            }
        }

        /// <summary>
        /// Uses the dictionary indexer, so a resource type missing from ResourceValues throws
        /// instead of returning 0.
        /// </summary>
        public float GetResourceValue(Resources.Type resourceType)
        {
            return ResourceValues[resourceType];
        }

        /// <summary>
        /// Weights each of the three resources by its value and sums them. With AM 10 at weight 3,
        /// Polymer 5 at weight 2 and Metal 20 at weight 1, the result is 30 + 10 + 20 = 60.
        /// </summary>
        public double CalculateAbstractPrice(Resources resources)
        {
            double power = 0;
            power += resources.AM * ResourceValues[Resources.Type.AM];
            power += resources.Polymer * ResourceValues[Resources.Type.Polymer];
            power += resources.Metal * ResourceValues[Resources.Type.Metal];
            return power;
        }

        /// <summary>
        /// Expresses every resource amount in units of returnType through the ratio of their
        /// values. With Metal at 1, Polymer at 2 and AM at 4, converting 10 Metal and 5 Polymer
        /// into Metal gives 10 + 5 × 2 = 20.
        /// </summary>
        public double CalculateResourcesValueIn(Resources resources, Resources.Type returnType)
        {
            return Resources.Types
                .Sum(rt => (ResourceValues[rt] / ResourceValues[returnType] * resources.GetValue(rt)));
        }

        /// <summary>
        /// Multiplies each weighted amount by ResourcesToPremium and rounds the total up, so any
        /// fractional credit costs a whole credit. A weighted total of 250 at a rate of 0.01 gives
        /// 2.5, which becomes 3.
        /// </summary>
        public uint CalculateResourcesValueInCredits(Resources resources)
        {
            return (uint)Math.Ceiling(Resources.Types.Sum(rt => ResourceValues[rt] * ResourcesToPremium * resources.GetValue(rt)));
        }

        /// <summary>
        /// Memo for GetTechnologiesFromBudget keyed by the exact budget value. Entries are only
        /// ever added, and it also serves as the lock object.
        /// </summary>
        private readonly Dictionary<decimal, ReadOnlyCollection<TechnologyParams>> _techsPerBudget = new Dictionary<decimal, ReadOnlyCollection<TechnologyParams>>();
        public Dictionary<Resources.Type, float> ResourceValues;
        private static GameParamsHelper _helper;

        /// <summary>
        /// Greedily spends the budget on technologies. The starting candidates are level 1 of every
        /// technology with an abstract price within the budget, cheapest first. Each round buys
        /// candidates in order while the remaining budget is strictly greater than the price, and
        /// queues the next level of each purchase for the following round. The map keeps the
        /// highest bought level per id. For example, with a budget of 100, A1 at 30 and B1 at 50
        /// are bought (20 left), and A2 at 40 is then skipped.
        /// </summary>
        public ReadOnlyCollection<TechnologyParams> GetTechnologiesFromBudget(decimal researchBudget)
        {
            ReadOnlyCollection<TechnologyParams> cacheValue;
            // The whole computation runs inside the lock, so concurrent callers wait for each
            // other. Every caller with the same budget receives the same cached read-only
            // collection.
            lock (_techsPerBudget)
            {
                if (!_techsPerBudget.TryGetValue(researchBudget, out cacheValue))
                {
                    var ceiling = researchBudget;
                    // Indexing td[1] expects every technology to define level 1, and throws for
                    // one that does not.
                    var possibleCost = Technologies.Values
                                                   .Select(td => td[1])
                                                   .Select(t => new { Tech = t, Price = (decimal)CalculateAbstractPrice(t.Resources) })
                                                   .Where(t => t.Price <= ceiling)
                                                   .OrderBy(t => t.Price)
                                                   .Select(t => t.Tech)
                                                   .ToList();
                    var left = researchBudget;
                    var resultTechnologies = new Dictionary<string, TechnologyParams>();

                    IList<TechnologyParams> curIter = possibleCost;
                    while (curIter.Any())
                    {
                        IList<TechnologyParams> nextIter = new List<TechnologyParams>();
                        foreach (var g in curIter)
                        {
                            var price = (decimal)CalculateAbstractPrice(g.Resources);
                            // The purchase test is strict, so a candidate costing exactly the
                            // remaining budget is not bought, even though the initial filter
                            // admits prices equal to the budget.
                            if (left > price)
                            {
                                left -= price;
                                resultTechnologies[g.Id] = g;
                                var nextLv = GetTechnology(g.Id, g.Level + 1);
                                if (nextLv != null)
                                {
                                    nextIter.Add(nextLv);
                                }
                            }
                        }

                        // The loop ends when a round buys nothing or no bought technology has a
                        // next level, because then no candidates remain.
                        curIter = nextIter;
                    }

                    cacheValue = Array.AsReadOnly(resultTechnologies.Values.ToArray());
                    _techsPerBudget.Add(researchBudget, cacheValue);
                }
            }

            return cacheValue;
        }

        /// <summary>
        /// Initialized inline so the field is never null on a freshly constructed object.
        /// </summary>
        public SpeedUpParams SpeedUpParams = new SpeedUpParams();
    }
}
