/*
 * Models one user's planet: its stored resources, fleet, buildings and the effects those buildings
 * have on the owner's bonuses, storage, protection and production. The constructor rebuilds the
 * planet from a stored UserPlanetInfo, and ToInfo turns it back into one. The static helpers build
 * a starting info or carry an info over to a new planet id. ApplyBuildingEffect and
 * ChangeBuildingPower are given a building with its previous level or params, so the old
 * contribution can be taken off before the new one is added. Update adds mining income over
 * elapsed time. The resource, protection and capacity getters apply the user's bonuses each time
 * they are read, on top of stored base values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Bonuses;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic
{
    public class UserPlanet : IGalaxyEntity, IResourcesEntity
    {
        #region Fields

        /// <summary>
        /// Holds the planet's regular buildings; most building lookups and level queries in this
        /// class go through it.
        /// </summary>
        private readonly PlanetBuildingsModule _buildingsModule;
        /// <summary>
        /// Storage capacity per resource type before the user's storage bonus; it starts from the
        /// game default and Storage buildings overwrite it per type.
        /// </summary>
        private Resources _resourceCapacityBase;
        /// <summary>
        /// Resources the bunker protects, as the building gives them; the
        /// BunkerResourceCapacityBoost bonus is applied only when ProtectedResources is read.
        /// </summary>
        private Resources _protectedResources;
        private Resources _resources;
        /// <summary>
        /// Raw bunker fleet capacity; ProtectedFleet applies the user's bonus to it on each read.
        /// </summary>
        private long _protectedFleet;
        private readonly Fleet _fleet;

        public readonly List<UnitRepair> UnitRepairs = new List<UnitRepair>();

        #endregion

        #region Constructor

        /// <summary>
        /// IsStart is true only while construction runs and false once it returns. The radar is
        /// refreshed last, after the buildings module exists, so that GetBuilding can find a radar
        /// building.
        /// </summary>
        public UserPlanet(User user, UserPlanetInfo info)
        {
            IsStart = true;
            Id = info.Id;
            User = user;
            ResourcesRate = new Resources();
            LastDefeatedTimeStamp = info.State.LastDefeatedTimeStamp;
            SetResources(info.State.Resources);

            // This must be set before the buildings module is created. Applying a storage
            // building's effect reads this base.
            _resourceCapacityBase = GameParams.Instance.DefaultPlanetResourcesCapacity;
         
            var unitOwner = new UserPlanetUnitOwner{PlanetId = info.Id, UserId = user.Id};

            // A stored info with no fleet gives an empty fleet. Both branches tie the fleet to the
            // user's bonuses and to an owner record holding this planet and user id.
            _fleet = info.Fleet == null ? new Fleet(user.Bonuses, user, unitOwner) : new Fleet(info.Fleet, user.Bonuses, user, unitOwner);
            _buildingsModule = new PlanetBuildingsModule(this, info.Buildings);
            UnitProductionBuildings = new UnitProductionBuildingsContainer(info.UnitProductionBuildings, this, user);
            // When the stored bunker holds a hidden fleet, the bunker is rebuilt around it;
            // otherwise it starts empty.
            BunkerBuilding = info.BunkerBuilding.FleetBunkerHidden != null
                ? new BunkerBuilding(info.BunkerBuilding.FleetBunkerHidden, this)
                : new BunkerBuilding(this);

            RepairShopBuilding = new RepairShopBuilding(this, info.TWCBuilding);
            AnsibleRing = new AnsibleRingBuilding(this);
            ResearchesBuilding = new ResearchesBuilding(this);

            UpdateRadar();

            IsStart = false;
        }

        #endregion

        #region Public properties
        public PlanetBuildingsModule BuildingsModule => _buildingsModule;
        public Building GetBuilding(string id) => _buildingsModule.GetBuilding(id);
        public Building GetBuilding(BuildingParams.SpecializationType specialization) => _buildingsModule.GetBuilding(specialization);
        public VoidResult CanStartBuildingProcess(string id) => _buildingsModule.CanStartConstruction(id, this);
        public void UpdateLastDefeatedTimeStamp() => _buildingsModule.UpdateLastDefeatedTimeStamp();
        
        /// <summary>
        /// Uses the building passed in or, when none is given, looks up the planet's radar. With no
        /// radar building it returns and leaves RadarBuilding as it was. Otherwise it creates
        /// RadarBuilding on first use, or points the existing one at the current Id, as needed
        /// after a teleport, and then copies the building's level.
        /// </summary>
        void UpdateRadar(Building radarPlanetBuilding = null)
        {
            if (radarPlanetBuilding == null )
            {
                radarPlanetBuilding = GetBuilding(BuildingParams.SpecializationType.Radar);
            }
            if (radarPlanetBuilding == null) return;
            if (RadarBuilding == null)
                RadarBuilding = new RadarBuilding(Id, User.Context.RadarRangeProvider);
            else
                RadarBuilding.SetPlanetId(Id);
            
            RadarBuilding.SetLevel(radarPlanetBuilding.Level);
        }


    /// <summary>
    /// Walks one level at a time between the old and new level and reports each level's Resources
    /// to the user. Raising a building from 2 to 4 adds the resources of levels 3 and 4; lowering
    /// it from 5 to 3 removes those of levels 4 and 5. Equal levels run no steps. The power read
    /// before the change is passed on so listeners can compare it with the new value.
    /// </summary>
    public void ChangeBuildingPower(Building building, int previousLevel)
    {
        var prevPower = User.Power;
        if (building.Level - previousLevel >= 0)
            for (var i = previousLevel + 1; i <= building.Level; i++)
                User.OnBuildingPowerIncrease(GameParams.Instance.GetBuilding(building.Id, i).Resources);
        else if (building.Level - previousLevel < 0)
            for (var i = building.Level + 1; i <= previousLevel; i++)
                User.OnPowerDecrease(GameParams.Instance.GetBuilding(building.Id, i).Resources);

        User.NotifyPowerChanged(prevPower);
    }

    /// <summary>
    /// Called with the building at its new params and with the params it had before, or null when
    /// there were none. Specializations not listed here have no effect.
    /// </summary>
    public void ApplyBuildingEffect(Building building, BuildingParams prevParams)
    {
        switch (building.Params.Specialization)
        {
            case BuildingParams.SpecializationType.StarGate:
                var galaxyEntity = User.Galaxy.GetEntity(Id);
                if (galaxyEntity != null)
                    galaxyEntity.HasStargate = true;
                break;
            // Mining rate is kept as a running sum: the previous level's output is taken off
            // before the new level's output is added, so each level's output is counted only once.
            // With no previous params nothing is subtracted.
            case BuildingParams.SpecializationType.Miner:
                if (prevParams != null)
                {
                    var prev = prevParams.GetBuildingBoostValue(BoostTypes.Output);
                    if (prev != null)
                        ResourcesRate -= (Resources) prev;
                }

                var current = building.Params.GetBuildingBoostValue<Resources>(BoostTypes.Output);
                ResourcesRate += current;

                break;
            // Builds new base capacity per type: a type with a positive capacity from the building
            // takes that value, and any other type keeps the current base. With a base of 1000
            // Metal and 1000 Polymer and a building giving Metal 5000 and Polymer 0, the result is
            // Metal 5000 and Polymer 1000. The value replaces the old one and is not added to it.
            case BuildingParams.SpecializationType.Storage:

                var planetResourcesCapacity = new Resources();
                var bonusResourcesCapacity = building.Params.GetBuildingBoostValue<Resources>(BoostTypes.Capacity);
                foreach (var resType in Resources.Types)
                {
                    var bonusCapacity = bonusResourcesCapacity.GetValue(resType);
                    if (bonusCapacity > 0)
                        planetResourcesCapacity += Resources.Create(resType, bonusCapacity);
                    else
                        planetResourcesCapacity += Resources.Create(resType, _resourceCapacityBase.GetValue(resType));
                }

                _resourceCapacityBase = planetResourcesCapacity;
                break;
            case BuildingParams.SpecializationType.Corporation:
                User.Corporations.CanParticipateInCorporation = true;
                break;
            case BuildingParams.SpecializationType.Radar:
                UpdateRadar(building);
                break;
            case BuildingParams.SpecializationType.UnitManufacturer:
                UpdateBuildingBonus(BoostTypes.ShipUnitProductionLimit, prevParams, building.Params);
                break;
            case BuildingParams.SpecializationType.CyberPlant:
                UpdateBuildingBonus(BoostTypes.DefenseUnitProductionLimit, prevParams, building.Params);
                UpdateBuildingBonus(BoostTypes.DefenseUnitsLimit, prevParams, building.Params);
                break;
            // Protected resources and fleet capacity are replaced with this level's values, not
            // added to the old ones.
            case BuildingParams.SpecializationType.Bunker:
            {
                ProtectedResources = building.Params.GetBuildingBoostValue<Resources>(BoostTypes.Bank);
                ProtectedFleet = building.Params.GetBuildingBoostValue<int>(BoostTypes.BunkerFleetCapacity);
                break;
            }
            // The user's warp module is given the building first, so the capacity and slot updates
            // that follow can read it.
            case BuildingParams.SpecializationType.TWC:
                User.Warp.SetBuilding(building);
                User.Warp.UpdateCapacity();
                User.Warp.UpdateSlotsCount();
                break;
            // TechDeveloper and BuildingBooster replace the planet's boost with this level's
            // value; CalculateDuration reads these boosts.
            case BuildingParams.SpecializationType.TechDeveloper:
                ScienceBoost = building.Params.GetBuildingBoostValue<double>(BoostTypes.ScienceBoost);
                break;
            case BuildingParams.SpecializationType.BuildingBooster:
                BuildingBoost = building.Params.GetBuildingBoostValue<double>(BoostTypes.BuildingBoost);
                break;
        }
    }

    /// <summary>
    /// Only the three production and unit limit types are accepted; any other type throws
    /// NotSupportedException before a bonus is changed. The previous level's value is added back as
    /// a negative amount and the new level's value is added, both under an empty source string. For
    /// example, going from limit 10 to 15 adds -10 and then 15, a net +5.
    /// </summary>
    void UpdateBuildingBonus(BoostTypes type, BuildingParams prevParams, BuildingParams newParams)
    {
        switch (type)
        {
            case BoostTypes.ShipUnitProductionLimit:
            case BoostTypes.DefenseUnitProductionLimit:
            case BoostTypes.DefenseUnitsLimit:
                break;
            default:
                throw new NotSupportedException(type.ToString());
        }

        if (prevParams != null)
        {
            var prev = prevParams.GetBuildingBoostValue<long>(type);
            User.Bonuses.AddBonus(type, string.Empty, -prev);
        }

        var curr = newParams.GetBuildingBoostValue<long>(type);
            
        User.Bonuses.AddBonus(type, string.Empty, curr);
    }

    /// <summary>
    /// No code in this class assigns UnitBoost; CalculateDuration adds it to the unit production
    /// bonus.
    /// </summary>
    public double UnitBoost { get; set; }

    public double BuildingBoost { get; set; }

    public double ScienceBoost { get; set; }

    public bool IsBeingTeleported { get; set; }

    #endregion

    #region IUserBuildQueue

    public IDictionary<string, Building> Buildings => _buildingsModule.Buildings;

    /// <summary>
    /// First construction the module reports as in progress, or null when it reports none.
    /// </summary>
    public Construction ConstructionInProgress => _buildingsModule.GetConstructionsInProgress().FirstOrDefault();

    /// <summary>
    /// Level of the planet's MCC building as reported by the buildings module.
    /// </summary>
    public int MccLevel => _buildingsModule.GetBuildingLevel(BuildingParams.SpecializationType.MCC);

    #endregion

    public UnitProduction ActiveUnitProduction(UnitParams.CategoryType type)
    {
        return UnitProductionBuildings.GetActiveProduction(type);
    }

    #region Implementation of IEntity

    public bool IsStart { get; }
    public User User { get; }

    #endregion

    #region Implementation of IFleetOwner

        public Fleet Fleet => _fleet;

        #endregion

        #region Implementation of IResourceProvider

    /// <summary>
    /// The stored base is not changed. Each read applies the storage bonus to every type and rounds
    /// down, so the result is whole units.
    /// </summary>
    public Resources ResourcesCapacity
    {
        get
        {
            var capacity = _resourceCapacityBase;
            capacity = capacity.Apply((type, d) => Math.Floor(User.Bonuses.ApplyBonusTo(d, BoostTypes.StorageResourceCapacityBoost)));
            return capacity;
        }
    }

   public Resources ResourcesRate { get; private set; }

    public BunkerBuilding BunkerBuilding { get; }
    public RepairShopBuilding RepairShopBuilding { get; }
    public RadarBuilding RadarBuilding { get; private set; }
    public AnsibleRingBuilding AnsibleRing { get; }
    public UnitProductionBuildingsContainer UnitProductionBuildings { get; }
    public ResearchesBuilding ResearchesBuilding { get; }
    public DateTime LastDefeatedTimeStamp { get; }
    /// <summary>
    /// Both limits come from the planet's MCC building at its current level; without that building
    /// both give 0.
    /// </summary>
    public int FlightCountLimit
    {
        get
        {
            var mccBuilding = GetBuilding(BuildingParams.SpecializationType.MCC);
            if (mccBuilding == null) return 0;
            return mccBuilding.Params.GetBuildingBoostValue<int>(BoostTypes.FlightsLimit);
        }
    }
    public long? FlightVolumeLimit
    {
        get
        {
            var mccBuilding = GetBuilding(BuildingParams.SpecializationType.MCC);
            if (mccBuilding == null) return 0;
            return mccBuilding.Params.GetBuildingBoostValue<long?>(BoostTypes.Leadership);
        }
    }

    /// <summary>
    /// Bonus-adjusted protected amount, floored per type; the stored value stays as the bunker set
    /// it.
    /// </summary>
    public Resources ProtectedResources
    {
        get
        {
            var time = _protectedResources;
            time = time.Apply((type, d) => Math.Floor(User.Bonuses.ApplyBonusTo(d, BoostTypes.BunkerResourceCapacityBoost)));
            return time;
        }
        private set => _protectedResources = value;
    }

    public long ProtectedFleet
    {
        get => User.Bonuses.ApplyBonusTo(_protectedFleet, BoostTypes.BunkerFleetCapacityBoost);
        private set => _protectedFleet = value;
    }
    #endregion
    #region Implementation of IGalaxyEntity

    /// <summary>
    /// Looks the planet up in the user's galaxy by current Id; null when the entity is missing or
    /// is not a GalaxyPlanet.
    /// </summary>
    public string Name
    {
        get
        {
            var planet = User.Galaxy.GetEntity(Id) as GalaxyPlanet;
            return planet?.Name;
        }
    }

        #endregion

        #region Implementation of IUnitOwner

        public int UserId => User.Id;

        public string UserName => User.Name;

        #endregion

        #region Implementation of IGalaxyEntity
        public PlanetId Id { get; private set; }
    #endregion

    /// <summary>
    /// Detaches the buildings module and the production buildings from their subscriptions.
    /// </summary>
    public void Unsubscribe()
    {
        _buildingsModule.Unsubscribe();
        UnitProductionBuildings.Unsubscribe();
    }

    /// <summary>
    /// Gives every first-planet start building at level 1 and the configured start units in the
    /// fleet, with the given resources. The nested State and Buildings initializers set values on
    /// objects the new UserPlanetInfo already holds; they do not create them.
    /// </summary>
    public static UserPlanetInfo CreateDefaultPlanetInfo(PlanetId id, Resources startResources)
    {
        var startBuildings = GameParams.Instance.FirstPlanetStartBuildings
            .Select(pair => new BuildingInfo {Id = pair.Key, Level = 1})
            .ToList();

        var startUnits = GameParams.Instance.FirstPlanetStartUnits
            .Select(startUnit => new UnitInfo {Id = startUnit.Key, Count = startUnit.Value})
            .ToList();

        var defaultPlanetInfo = new UserPlanetInfo
        {
            Id = id,
            State = { Resources = startResources},
            Buildings = { Buildings = startBuildings },
            Fleet = new FleetInfo
            {
                Units = startUnits
            },
        };

        return defaultPlanetInfo;
    }

    

        /// <summary>
        /// Copies a stored planet onto a new id. Fleet resources are copied, and the unit list is
        /// copied into a new list when present. Of State only Resources is carried over. The
        /// building entries and the bunker, TWC and production building infos are reused as the
        /// same objects.
        /// </summary>
        public static UserPlanetInfo MoveStateToDifferentPlanet(PlanetId id, UserPlanetInfo state)
        {
            var fleet = new FleetInfo();
            if (state.Fleet != null)
            {
                fleet.Resources = state.Fleet.Resources;
                if (state.Fleet.Units != null)
                {
                    fleet.Units = state.Fleet.Units.ToList();
                }
            }
            var result = new UserPlanetInfo
            {

                Id = id,
                State = { Resources = state.State.Resources },
                Buildings = { Buildings = state.Buildings.Buildings },
                BunkerBuilding = state.BunkerBuilding,
                TWCBuilding = state.TWCBuilding,
                UnitProductionBuildings = state.UnitProductionBuildings,

                Fleet = fleet
            };
            return result;
        }

        /// <summary>
        /// Writes current state back into a new info. The bunker's hidden fleet and the ansible
        /// ring's reinforcement fleets are written into sub-objects of the new info, one info per
        /// ring fleet.
        /// </summary>
        public UserPlanetInfo ToInfo()
        {
            var info = new UserPlanetInfo
                       {
                           Id = Id,
                           State =
                           {
                               Resources = Resources,
                               LastDefeatedTimeStamp = LastDefeatedTimeStamp,
                           },
                           TWCBuilding = RepairShopBuilding.ToInfo()
                       };

            info.UnitProductionBuildings = UnitProductionBuildings.ToInfo();

            info.Buildings = _buildingsModule.ToInfo();
            info.Fleet = Fleet.ToInfo();
            info.BunkerBuilding.FleetBunkerHidden = BunkerBuilding.Fleet.ToInfo();
            info.AnsibleRingBuilding.ReinforceFleet = AnsibleRing.Fleets.Values.SelectAsArray(f => f.ToInfo());

            return info;
        }

        /// <summary>
        /// Unit manufacturer and cyber plant are busy when the production container reports an
        /// active production for that specialization; TechDeveloper is busy while the user has a
        /// research running. Every other specialization reports not busy.
        /// </summary>
        public bool IsBuildingBusy(BuildingParams.SpecializationType specialization)
        {
            switch (specialization)
            {
                case BuildingParams.SpecializationType.UnitManufacturer:
                case BuildingParams.SpecializationType.CyberPlant:
                    return UnitProductionBuildings.GetActiveProduction(specialization).Success;
                case BuildingParams.SpecializationType.TechDeveloper:
                    return User.Technologies.HasResearch();
                default:
                    return false;
            }
        }

        /// <summary>
        /// Divides the base time by one plus the summed boosts for the entity's class; any other
        /// class uses a boost of 1 and so halves the time. With Time 100 and a planet boost of 0.15
        /// plus a user bonus of 0.10, a building takes 100 / 1.25 = 80.
        /// </summary>
        public float CalculateDuration(EntityParams entityParams)
        {
            var duration = entityParams.Time;
            var boostValue = 1f;

            switch (entityParams.Class)
            {
                case EntityParams.EntityType.Unit:
                    boostValue = (float) UnitBoost 
                        + (float)User.Bonuses.GetBonus(BoostTypes.ProductionTimeReduction);
                    break;
                case EntityParams.EntityType.Technology:
                    boostValue = (float) User.Technologies.GetTotalScienceBoost() 
                        + (float)User.Bonuses.GetBonus(BoostTypes.ScienceBoost);
                    break;
                case EntityParams.EntityType.Building:
                    boostValue = (float) BuildingBoost 
                        + (float)User.Bonuses.GetBonus(BoostTypes.BuildingBoost);
                    break;
            }

            var time = duration / (1 + boostValue);
            return time;
        }

        /// <summary>
        /// Builds report entries for one category and returns null instead of an empty list, so
        /// callers must handle null.
        /// </summary>
        public List<EntityInfo> GetEntitiesInfo(ReportEntityType type)
        {
            var info = new List<EntityInfo>();

            switch (type) {
                case ReportEntityType.Ships :

                    // Civil and combat ships on the planet come first; combat units from ansible
                    // ring fleets are then merged in by id, adding to an existing entry's Value or
                    // appending a new one. Five ships of one id at home plus three in the ring
                    // give a single entry of 8.
                    info.AddRange(Fleet.ConvertUnitsToEntityInfo(UnitParams.CategoryType.Civil));
                    info.AddRange(Fleet.ConvertUnitsToEntityInfo(UnitParams.CategoryType.Combat));

                    var shipsForAdd = AnsibleRing.Fleets.Values.SelectMany(v => v.ConvertUnitsToEntityInfo(UnitParams.CategoryType.Combat));

                    foreach (var ship in shipsForAdd)
                    {
                        var foundShip = info.FirstOrDefault(i => i.Id == ship.Id);
                        if (foundShip != null) foundShip.Value += ship.Value; else info.Add(ship);
                    }

                    break;
                case ReportEntityType.DefenceUnits :

                    info = Fleet.ConvertUnitsToEntityInfo(UnitParams.CategoryType.Defense);

                    break;
                case ReportEntityType.Buildings :

                    // Building levels are stored as byte in the report Value.
                    foreach (var building in Buildings.Values)
                        info.Add(new EntityInfo { Id = building.Params.Id, Value = (byte)building.Level });

                    break;
                case ReportEntityType.Technologies :

                    info.AddRange(User.Technologies.GetEntitiesInfo());

                    break;
                // Each active user buff gives one entry with only its id set.
                case ReportEntityType.Boosts :

                    User.Buffs.ForEach(buff =>
                    {
                        info.Add(new EntityInfo { Id = buff.Params.Id });
                    });

                    break;
                case ReportEntityType.BackupFleets :

                    info.AddRange(AnsibleRing.Fleets.Values.SelectMany(v => v.ConvertUnitsToEntityInfo(UnitParams.CategoryType.Combat)));

                    break;
            }

            return info.Count == 0 ? null : info;
        }

        /// <summary>
        /// Checks in a fixed order: missing params, then resources for count copies, then each
        /// required entity. An entity is met when a building or a technology with that id has at
        /// least the required level; the first unmet entity returns PrerequisitesMismatch. With no
        /// entity list only resources are checked.
        /// </summary>
        public ErrorCode ValidatePrerequisites(PrerequisitesParams prerequisitesParams, int count = 1)
        {
            if (prerequisitesParams == null)
                return ErrorCode.Params_Null;

            if (Resources.IsLess(prerequisitesParams.Resources, count))
                return ErrorCode.Resources_NotEnough;

            if (prerequisitesParams.Entities == null)
                return ErrorCode.None;

            foreach (var param in prerequisitesParams.Entities)
            {
                var building = GetBuilding(param.Id);
                if (building != null && building.Level >= param.Level)
                    continue;
                var technology = User.Technologies.FindTechnology(param.Id);
                if (technology != null && technology.Level >= param.Level)
                    continue;
                return ErrorCode.PrerequisitesMismatch;
            }

            return ErrorCode.None;
        }

        /// <summary>
        /// Flags per resource type whether the planet holds less than required, then lists the
        /// unmet entity requirements with their id and level. Null input gives an empty result.
        /// </summary>
        public MissingPrerequisites GetMissingPrerequisites(PrerequisitesParams requiredEntity)
        {
            var result = new MissingPrerequisites();
            if (requiredEntity == null) return result;

            foreach (Resources.Type type in Resources.Types)
                result.SetValue(type, Resources.GetValue(type) < requiredEntity.Resources.GetValue(type));
            
            var missingPrerequisites = GetMissingEntityPrerequisites(requiredEntity)
                .Select(ep => new PrerequisitesParams.Entity
                {
                    Id = ep.Id,
                    Level = ep.Level
                });
            result.Entities.AddRange(missingPrerequisites);
            
            return result;
        }

        /// <summary>
        /// Keeps the game params, at the required level, of each entity that neither a building nor
        /// a technology reaches. Entries with a null id are skipped.
        /// </summary>
        public IList<PrerequisitesParams> GetMissingEntityPrerequisites(PrerequisitesParams requiredEntity)
        {
            var result = new List<PrerequisitesParams>();

            if (requiredEntity.Entities != null)
                foreach (var param in requiredEntity.Entities)
                {
                    if (param.Id == null) continue;
                    var building = GetBuilding(param.Id);
                    if (building != null && building.Level >= param.Level)
                        continue;
                    var technology = User.Technologies.FindTechnology(param.Id);
                    if (technology != null && technology.Level >= param.Level)
                        continue;
                    result.Add(GameParams.Instance.GetEntity(param.Id, param.Level));
                }

            return result;
        }

        /// <summary>
        /// Like GetMissingEntityPrerequisites but without checking what the planet already has:
        /// every entry with an id is returned.
        /// </summary>
        public IList<PrerequisitesParams> GetAllEntityPrerequisites(PrerequisitesParams requiredEntity)
        {
            var result = new List<PrerequisitesParams>();

            var entities = requiredEntity.Entities;
            if (entities != null)
                foreach (var param in entities)
                {
                    if (param.Id == null) continue;

                    result.Add(GameParams.Instance.GetEntity(param.Id, param.Level));
                }

            return result;
        }

        /// <summary>
        /// Uses the same rule as the checks above: a building of this id is tried first, then a
        /// technology, and either at or above the level counts.
        /// </summary>
        public bool IsPrerequisiteCompleted(string id, int level)
        {
            var building = GetBuilding(id);
            if (building != null && building.Level >= level)
                return true;
            var technology = User.Technologies.FindTechnology(id);
            if (technology != null && technology.Level >= level)
                return true;
            return false;
        }

        /// <summary>
        /// Mines each resource only while it is below capacity. The income is hours times rate
        /// times one plus the matching mine bonus, cut to the room left. With a rate of 100 per
        /// hour, 0.5 hours and a bonus of 0.2, income is 60; with capacity 1000 and 980 stored,
        /// only 20 is added. Types at or above capacity add 0.
        /// </summary>
        public void Update(TimeSpan dt)
        {
            var deltaTime = dt.TotalHours;
            double metalIncome = 0;
            double polymerIncome = 0;
            double amIncome = 0;

            if (Resources.Metal < ResourcesCapacity.Metal)
            {
                var metalIncrease = deltaTime * ResourcesRate.Metal;
                metalIncome = Math.Min(ResourcesCapacity.Metal - Resources.Metal,
                    metalIncrease 
                    * (1 + (float)User.Bonuses.GetBonus(BoostTypes.MineBoostMetal)));
            }
            if (Resources.Polymer < ResourcesCapacity.Polymer)
            {
                var polymerIncrease = deltaTime * ResourcesRate.Polymer;
                polymerIncome = Math.Min(ResourcesCapacity.Polymer - Resources.Polymer,
                    polymerIncrease 
                    * (1 + (float)User.Bonuses.GetBonus(BoostTypes.MineBoostPolymer)));
            }
            if (Resources.AM < ResourcesCapacity.AM)
            {
                var amIncrease = deltaTime * ResourcesRate.AM;
                amIncome = Math.Min(ResourcesCapacity.AM - Resources.AM,
                    amIncrease
                    * (1 + (float)User.Bonuses.GetBonus(BoostTypes.MineBoostAM)));
            }
            var income = new Resources
            {
                Metal = metalIncome,
                Polymer = polymerIncome,
                AM = amIncome
            };
            AddResources(income, AddResourcesReason.Income);
        }

        public VoidResult CanStartUnitProduction(string id, int count)
        {
            return UnitProductionBuildings.CanStartUnitProduction(id, count);
        }

        /// <summary>
        /// Reads the limit from the production building that makes this unit; the lookup result is
        /// used without a null check.
        /// </summary>
        public long GetUnitProductionLimit(string id)
        {
            var building = UnitProductionBuildings.GetUnitProductionBuilding(id);
            return building.MaxUnitProduction;
        }

        /// <summary>
        /// Total time is count times the time of one unit after boosts.
        /// </summary>
        public float GetUnitProductionTime(UnitParams unitParams, int count)
        {
            var time = count * CalculateDuration(unitParams);
            return time;
        }

        /// <summary>
        /// The limit and time are worked out before the production is added. When the container
        /// returns no production, the call fails before any resources are spent. Otherwise the cost
        /// for count units is removed, the timer starts and the user is marked changed.
        /// </summary>
        public VoidResult StartUnitProduction(string id, int count)
        {
            var unitParams = GameParams.Instance.GetUnitParams(id);

            var limit = GetUnitProductionLimit(id);
            var time = GetUnitProductionTime(unitParams, count);

            var production = UnitProductionBuildings.AddUnitProduction(unitParams, count);

            if (production == null)
            {
                return VoidResult.CreateFailed(ErrorCode.Unit_ProductionNull);
            }

            var cost = unitParams.Resources*count;

            RemoveResources(cost, RemoveResourcesReason.UnitProductionStart);

            production.Start(TimeSpan.FromSeconds(time), SpeedUpParams.Sufs.Fleet);
            User.MarkChanged();

            // Usage percentage is units per item times count times 100 divided by the limit, cast
            // to byte: 2 units each, 10 items and a limit of 40 give 50.
            User.Context.UserWarnings.OnProductionResourceUsage(User, production, (byte)(unitParams.Units * count * 100 / limit), false);
            User.Context.LocalMapWarnings.OnUnitProductionStart(User, production);
            User.Context.UserWarnings.OnUnitProduction(User, production, count);

            return ErrorCode.None;
        }

        public VoidResult CanCancelUnitProduction(string id)
        {
            return UnitProductionBuildings.GetActiveProduction(id).ErrorCode;
        }

    
    /// <summary>
    /// Merges the arriving units into the planet fleet, adds the cargo as FleetReturn income and
    /// tells the local map the unit counts changed.
    /// </summary>
    public void AddFleet(Fleet fleet)
    {
        Fleet.AddFleet(fleet, true);
        AddResources(fleet.Resources, AddResourcesReason.FleetReturn);
        User.Context.LocalMapWarnings.OnUnitsCountChanged(User);
    }

    /// <summary>
    /// Sums only the shortfall per type, clamped at zero, and prices it in credits. A cost of 500
    /// Metal with 300 held gives 200 Metal missing; types already covered add nothing.
    /// </summary>
    public uint CalculateAdditionalPremium(Resources cost)
    {
        var missing = new Resources();
        foreach (Resources.Type type in Resources.Types)
        {
            missing += Resources.Create(type, Math.Max(0, cost.GetValue(type) - Resources.GetValue(type)));
        }

        return GameParams.Instance.CalculateResourcesValueInCredits(missing);
    }

    /// <summary>
    /// Does nothing when the planet's galaxy entry is missing. Otherwise it clears the last defeat
    /// time, sets the shield type and the time it switches off, and reports the activation to the
    /// global map.
    /// </summary>
    public void ActivateShield(PlanetShieldType shieldType, DateTime scheduledDeactivationUTC)
    {
        var planet = User.Galaxy.GetEntity(Id) as GalaxyPlanet;
        if (planet == null) return;
        planet.LastDefeatTimeStamp = default(DateTime);
        planet.ShieldDisableUTC = scheduledDeactivationUTC;
        planet.ShieldType = shieldType;
        User.Context.GlobalMapWarnings.OnShieldActivated(planet);
    }

    /// <summary>
    /// Ends the shield at the current shared time and completes every PlanetShield buff at once, so
    /// the buffs do not stay active after the shield is off.
    /// </summary>
    public void DeactivateShield(GalaxyPlanet planet)
    {
        planet.ShieldDisableUTC = SharedTime.Instance.Now;
        planet.ShieldType = PlanetShieldType.None;

        var shieldBuffs = User.Buffs.GetBuffsOfType(BoostTypes.PlanetShield);
        foreach (var buff in shieldBuffs)
        {
            buff.InstantComplete();
        }
    }

    /// <summary>
    /// Per-type difference between held resources and the bonus-adjusted protected amount.
    /// </summary>
    public Resources ResourcesUnprotectedByBank()
    {
        return Resources - ProtectedResources;
    }
    /// <summary>
    /// The Id is changed before the radar refresh so the radar picks up the new planet id. The old
    /// and new ids are then reported together.
    /// </summary>
    public void OnTeleport(PlanetId newPlanetId)
    {
        var oldId = Id;
        Id = newPlanetId;
        UpdateRadar();
        User.Context.GlobalMapWarnings.OnTeleport(oldId, newPlanetId);
    }

    #region Implementation of IResourcesProvider

    public Resources Resources => _resources;

    /// <summary>
    /// Adds without checking capacity and raises an income event with the reason; RemoveResources
    /// mirrors this for losses.
    /// </summary>
    public void AddResources(Resources resources, AddResourcesReason reason)
    {            
        _resources += resources;
        User.Context.UserStateChangeEventRaiser.OnResourcesIncome(resources, reason);
    }

    /// <summary>
    /// Replaces held resources without raising any event; the constructor uses it to load stored
    /// state.
    /// </summary>
    public void SetResources(Resources resources)
    {
        _resources = resources;
    }

    public void RemoveResources(Resources resources, RemoveResourcesReason reason)
    {
        _resources -= resources;
        User.Context.UserStateChangeEventRaiser.OnResourcesLoss(resources, reason);
    }

    public bool Has(Resources totalCost)
    {
        return !Resources.IsLess(totalCost, true);
    }

        #endregion
    }
}
