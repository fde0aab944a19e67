/*
 * Routes a planet's unit-production requests to one of two production buildings, a star port and a
 * cyber plant, picked by the unit's category, the building's specialization or the production's
 * applicable type. The constructor fills two lookup maps and then restores saved production slots
 * and activated units from the stored info. Calls that take a unit id resolve it through the
 * global unit parameters to a category, then to a building. Instant completion prices the
 * remaining time through the user's timelines and spends premium currency. ToInfo gathers the same
 * slot and activation data back into a fresh info object.
 */
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters.GameParameters;
using SpecializationType = SA.Shared.Logic.Parameters.GameParameters.BuildingParams.SpecializationType;
using CategoryType = SA.Shared.Logic.Parameters.GameParameters.UnitParams.CategoryType;
using SA.Shared.Logic.Storable.Planet;

namespace SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings
{
    public class UnitProductionBuildingsContainer
    {
        private readonly User _user;
        private readonly UnitProductionBuilding[] _buildings;
        /// <summary>
        /// Maps each unit category to the building that lists it; if two buildings listed the same
        /// category, the later one in _buildings would overwrite the earlier.
        /// </summary>
        private readonly Dictionary<CategoryType, UnitProductionBuilding> _unitTypeMap
            = new Dictionary<CategoryType, UnitProductionBuilding>();
        /// <summary>
        /// Maps each building specialization to its building; filled in the same loop, so the same
        /// last-wins rule applies.
        /// </summary>
        private readonly Dictionary<SpecializationType, UnitProductionBuilding> _specializationMap
            = new Dictionary<SpecializationType, UnitProductionBuilding>();

        public UnitProductionBuildingsContainer(UnitProductionBuildingsInfo info, UserPlanet planet, User user)
        {
            _user = user;
            // The array order sets the overwrite order in both maps and the order in which
            // productions and saved data are enumerated.
            _buildings = new UnitProductionBuilding[] {new StarPortBuilding(planet), new CyberPlantBuilding(planet)};
            foreach (UnitProductionBuilding buildings in _buildings)
            {
                foreach (CategoryType unitType in buildings.UnitTypes)
                {
                    _unitTypeMap[unitType] = buildings;
                }
                _specializationMap[buildings.SpecializationType] = buildings;
            }

            // Returns here only when both lists are null; a null SlotsInfo alone skips the slot
            // loop and still restores activated units.
            if (info.SlotsInfo == null && info.ActivatedUnits == null)
            {
                return;
            }

            // Slots that are null, have no action entity, or name a unit id with no matching
            // building are skipped without error.
            foreach (UnitProductionSlotInfo unitProductionInfo in
                     info.SlotsInfo ?? Enumerable.Empty<UnitProductionSlotInfo>())
            {
                if (unitProductionInfo == null || unitProductionInfo.ActionEntity == null)
                {
                    continue;
                }
                UnitProductionBuilding building =
                    GetUnitProductionBuilding(unitProductionInfo.ActionEntity.UnitProductionId);
                if (building == null)
                {
                    continue;
                }
                building.LoadUnitProduction(unitProductionInfo);
            }

            if (info.ActivatedUnits == null)
            {
                return;
            }
            
            // Activations are restored after production slots; unknown unit ids are dropped.
            foreach (string unitId in info.ActivatedUnits)
            {
                UnitProductionBuilding building = GetUnitProductionBuilding(unitId);
                if (building == null)
                {
                    continue;
                }
            
                building.ActivateUnit(unitId);
            }
        }

        /// <summary>
        /// Flattens every building's entities in array order, star port first, and is evaluated
        /// lazily on each enumeration.
        /// </summary>
        public IEnumerable<UnitProduction> UnitProductions => _buildings.SelectMany(b => b.Entities);

        public UnitProduction GetUnitInProduction(string id)
        {
            UnitProductionBuilding building = GetUnitProductionBuilding(id);
            return building?.GetUnitInProduction(id);
        }
        
        /// <summary>
        /// Building_Null covers both an unknown unit id and a category with no building; the
        /// ErrorCode converts implicitly to a VoidResult.
        /// </summary>
        public VoidResult CanStartUnitProduction(string id, int count)
        {
            UnitProductionBuilding building = GetUnitProductionBuilding(id);
            if (building == null)
            {
                return ErrorCode.Building_Null;
            }
            return building.CanStartUnitProduction(id, count);
        }
        
        /// <summary>
        /// Returns null when no building handles the category, as well as whenever the building's
        /// own AddUnitProduction returns null.
        /// </summary>
        public UnitProduction AddUnitProduction(UnitParams unitParams, int count)
        {
            UnitProductionBuilding building = GetUnitProductionBuilding(unitParams.Category);
            if (building == null)
            {
                return null;
            }
            return building.AddUnitProduction(unitParams, count);
        }
        
        public UnitProductionBuilding GetUnitProductionBuilding(CategoryType type)
        {
            if (!_unitTypeMap.TryGetValue(type, out UnitProductionBuilding building))
            {
                return null;
            }
            return building;
        }
        
        /// <summary>
        /// Two lookups: the unit id goes to its parameters, then the category goes to a building; a
        /// failure at either step gives null.
        /// </summary>
        public UnitProductionBuilding GetUnitProductionBuilding(string unitId)
        {
            UnitParams unitParams = GameParams.Instance.GetUnitParams(unitId);
            if (unitParams == null)
            {
                return null;
            }
            return GetUnitProductionBuilding(unitParams.Category);
        }
        
        public VoidResult CancelUnitProduction(string unitId)
        {
            UnitProductionBuilding building = GetUnitProductionBuilding(unitId);
            if (building == null)
            {
                return VoidResult.CreateFailed(ErrorCode.Building_Null);
            }
            return building.CancelUnitProduction(unitId);
        }

        public UnitProduction GetActiveProduction(CategoryType type)
        {
            UnitProductionBuilding building = GetUnitProductionBuilding(type);
            return building?.GetActiveProduction().Data;
        }
        
        public DataResult<UnitProduction> GetActiveProduction(string id)
        {
            UnitProductionBuilding building = GetUnitProductionBuilding(id);
            if (building == null)
            {
                return ErrorCode.Building_Null;
            }
            return building.GetActiveProduction(id);
        }
        
        /// <summary>
        /// The id only chooses the building; the building's completed production is returned
        /// without being matched against the id.
        /// </summary>
        public DataResult<UnitProduction> GetCompleteProduction(string id)
        {
            UnitProductionBuilding building = GetUnitProductionBuilding(id);
            if (building == null)
            {
                return ErrorCode.Building_Null;
            }
            return building.GetCompletedProduction();
        }

        /// <summary>
        /// Gives null when no building maps to the category; otherwise it unwraps Data from the
        /// building's result.
        /// </summary>
        public UnitProduction GetCompletedProduction(CategoryType type)
        {
            UnitProductionBuilding building = GetUnitProductionBuilding(type);
            return building?.GetCompletedProduction().Data;
        }

        /// <summary>
        /// Searches every entity of every building linearly for the timeline id; a miss gives
        /// Timeline_EntityNotFound with the id as text.
        /// </summary>
        private DataResult<UnitProduction> GetActiveProduction(int timelineId)
        {
            UnitProduction unitProduction = 
                _buildings
                    .SelectMany(b => b.Entities)
                    .FirstOrDefault(up => up.TimelineId == timelineId);
            if (unitProduction == null)
            {
                return DataResult<UnitProduction>.CreateFailedData(ErrorCode.Timeline_EntityNotFound, timelineId.ToString());
            }

            return unitProduction;
        }

        public DataResult<UnitProduction> GetActiveProduction(SpecializationType buildingType)
        {
            UnitProductionBuilding building = GetUnitProductionBuilding(buildingType);
            if (building == null)
            {
                return ErrorCode.Building_Null;
            }
            return building.GetActiveProduction();
        }
        
        public DataResult<UnitProduction> GetCompleteProduction(SpecializationType buildingType)
        {
            UnitProductionBuilding building = GetUnitProductionBuilding(buildingType);
            if (building == null)
            {
                return ErrorCode.Building_Null;
            }
            return building.GetCompletedProduction();
        }
        
        /// <summary>
        /// Lazily concatenates the active productions of both buildings.
        /// </summary>
        public IEnumerable<UnitProduction> GetActiveProduction()
        {
            return _buildings.SelectMany(b => b.GetActiveProductions());
        }

        public UnitProductionBuilding GetUnitProductionBuilding(SpecializationType buildingType)
        {
            if (!_specializationMap.TryGetValue(buildingType, out UnitProductionBuilding building))
            {
                return null;
            }
            return building;
        }

        /// <summary>
        /// Checks only that the player can afford the speed-up; nothing is spent here.
        /// </summary>
        public VoidResult ValidateInstantUnitProduction(string unitId)
        {
            return ValidateInstantUnitProduction(GetActiveProduction(unitId));
        }

        public VoidResult ValidateInstantUnitProduction(int timelineId)
        {
            return ValidateInstantUnitProduction(GetActiveProduction(timelineId));
        }

        /// <summary>
        /// The cost comes from the remaining time in seconds, cast to float and priced with the
        /// Fleet speed-up key. CompleteUnitProduction repeats this calculation, so the price
        /// checked here matches the price later spent.
        /// </summary>
        private VoidResult ValidateInstantUnitProduction(DataResult<UnitProduction> unitProductionResult)
        {
            if (unitProductionResult.Failure)
            {
                return VoidResult.CreateFailedValidation(unitProductionResult.ErrorCode);
            }

            UnitProduction unitProduction = unitProductionResult.Data;
            string premiumSufKey = SpeedUpParams.Sufs.Fleet.ToString();
            uint premiumCost = 
                _user.Timelines.CalculateSpeedUpCost((float) unitProduction.RemainingTime.TotalSeconds, premiumSufKey);
            
            if (!_user.PremiumModule.Has(premiumCost))
            {
                return VoidResult.CreateFailedValidation(ErrorCode.Premium_NotEnough);
            }

            return ErrorCode.None;
        }
        
        public VoidResult CompleteUnitProduction(string unitId)
        {
            return CompleteUnitProduction(GetActiveProduction(unitId));
        }
        
        public VoidResult CompleteUnitProduction(int timelineId)
        {
            return CompleteUnitProduction(GetActiveProduction(timelineId));
        }
        
        /// <summary>
        /// The building is found from the production's applicable type through GetBuilding, not
        /// from the unit category. Premium is spent before the production is completed.
        /// </summary>
        private VoidResult CompleteUnitProduction(DataResult<UnitProduction> unitProductionResult)
        {
            if (unitProductionResult.Failure)
            {
                return VoidResult.CreateFailedValidation(unitProductionResult.ErrorCode);
            }

            UnitProduction unitProduction = unitProductionResult.Data;
            UnitProductionBuilding productionBuilding = GetBuilding(unitProduction.ApplicableType);
            if (productionBuilding == null)
            {
                return ErrorCode.Building_Null;
            }

            string premiumSufKey = SpeedUpParams.Sufs.Fleet.ToString();
            uint premiumCost = 
                _user.Timelines.CalculateSpeedUpCost((float) unitProduction.RemainingTime.TotalSeconds, premiumSufKey);
            
            _user.PremiumModule.Spend(premiumCost);
            CompleteUnitProduction(productionBuilding, unitProduction);

            return ErrorCode.None;
        }

        /// <summary>
        /// Creates a new production and finishes it at once without charging premium; if there is
        /// no building or no production was added, it returns without doing anything.
        /// </summary>
        public void InstantCompleteUnitProduction(UnitParams unit, int count)
        {
            UnitProductionBuilding unitProductionBuilding = GetUnitProductionBuilding(unit.Category);
            if (unitProductionBuilding == null)
            {
                return;
            }

            UnitProduction unitProduction = unitProductionBuilding.AddUnitProduction(unit, count);
            if (unitProduction == null)
            {
                return;
            }

            CompleteUnitProduction(unitProductionBuilding, unitProduction);
        }
        
        public VoidResult ApplyCompletedProductions(ApplicableEntityType entityType)
        {
            UnitProductionBuilding building = GetBuilding(entityType);
            if (building == null)
            {
                return ErrorCode.Building_Null;
            }
            return building.ApplyCompletedProductions();
        }

        public ErrorCode CanActivateUnit(string entityId)
        {
            UnitProductionBuilding building = GetUnitProductionBuilding(entityId);
            if (building == null)
            {
                return ErrorCode.Building_Null;
            }
            return building.CanActivateUnit(entityId);
        }

        public bool IsUnitActivated(string entityId)
        {
            UnitProductionBuilding building = GetUnitProductionBuilding(entityId);
            if (building == null)
            {
                return false;
            }
            return building.IsUnitActivated(entityId);
        }

        /// <summary>
        /// CanActivateUnit has already done the same building lookup, so the building found below
        /// is non-null. The user is marked changed only when activation actually changes state, and
        /// activating an already active unit still succeeds.
        /// </summary>
        public VoidResult ActivateUnit(string entityId)
        {
            ErrorCode error = CanActivateUnit(entityId);
            if (error != ErrorCode.None)
            {
                return error;
            }

            UnitProductionBuilding building = GetUnitProductionBuilding(entityId);
            if (!building.IsUnitActivated(entityId))
            {
                building.ActivateUnit(entityId);
                _user.MarkChanged();
            }

            return VoidResult.CreateSuccess();
        }

        /// <summary>
        /// The production is marked complete before the building applies it, so the building
        /// applies a finished entity.
        /// </summary>
        private static void CompleteUnitProduction(UnitProductionBuilding productionBuilding, 
            UnitProduction unitProduction)
        {
            unitProduction.InstantComplete();
            productionBuilding.ApplyCompletedProduction(unitProduction, true);
        }

        /// <summary>
        /// Only UnitProduction (mapped to UnitManufacturer) and DefenceUnitProduction (mapped to
        /// CyberPlant) resolve; any other type gives null, which callers report as Building_Null.
        /// </summary>
        private UnitProductionBuilding GetBuilding(ApplicableEntityType applicableEntityType)
        {
            switch (applicableEntityType)
            {
                case ApplicableEntityType.UnitProduction:
                    return GetUnitProductionBuilding(SpecializationType.UnitManufacturer);
                case ApplicableEntityType.DefenceUnitProduction:
                    return GetUnitProductionBuilding(SpecializationType.CyberPlant);
            }

            return null;
        }

        public void Unsubscribe()
        {
            foreach (UnitProductionBuilding building in _buildings)
            {
                building.Unsubscribe();
            }
        }

        /// <summary>
        /// Produces the data the constructor reads back: slots from every building as a list and
        /// activated unit ids as an array.
        /// </summary>
        public UnitProductionBuildingsInfo ToInfo()
        {
            return new UnitProductionBuildingsInfo
            {
                SlotsInfo = _buildings.SelectMany(b => b.GetSlotsInfo()).ToList(),
                ActivatedUnits = _buildings.SelectMany(b => b.GetAllActivatedUnits()).ToArray()
            };
        }
    }
}
