/*
 * Keeps a planet's finished buildings keyed by id and runs their upgrades through the construction
 * slots of the base slot provider. A build is checked by CanStartConstruction, placed in a slot
 * and paid for by StartConstruction, and its timeline is started. Each Construction is created
 * with OnConstructionDone as its completion callback, which removes it from its slot, creates or
 * raises the Building and applies the new effect and power to the planet. Instant building prices
 * premium from the full build time or from the remaining time, then completes the construction.
 * The constructor and ToInfo load and save this state, including the build counter, through
 * PlanetBuildingsInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings
{
    public sealed class PlanetBuildingsModule : ActionEntitySlotProvider<ActionEntitySlot<Construction, ConstructionInfo>, ActionEntityBonusSlot<Construction, ConstructionInfo>, Construction,
        ConstructionInfo>
    {
        /// <summary>
        /// Finished buildings by id; OnConstructionDone looks constructions up here by the same id.
        /// The capacity is preset to the number of building params.
        /// </summary>
        private readonly Dictionary<string, Building> _buildings;
        /// <summary>
        /// Raised on each successful StartConstruction, passed to resource-usage warnings and saved
        /// by ToInfo; cancelling reports it but does not lower it.
        /// </summary>
        private ushort _buildingIndex;

        /// <summary>
        /// With null info the module starts with no buildings, no loaded slots and a counter of 0.
        /// </summary>
        public PlanetBuildingsModule(UserPlanet planet, PlanetBuildingsInfo info) : base(planet, BoostTypes.BuildingBonusSlot)
        {
            _buildings = new Dictionary<string, Building>(GameParams.Instance.Buildings.Count);

            if (info != null)
            {
                if (info.Buildings != null)
                {
                    foreach (var buildingInfo in info.Buildings)
                    {
                        var building = new Building(buildingInfo);
                        _buildings.Add(buildingInfo.Id, building);
                        // A null previous params and a previous power level of 0 make each loaded
                        // building count in full, so planet totals are rebuilt from nothing.
                        Planet.ApplyBuildingEffect(building, null);
                        Planet.ChangeBuildingPower(building, 0);
                        ProcessMCC(building);
                    }
                }

                if (info.SlotsInfo != null)
                {
                    foreach (var slotInfo in info.SlotsInfo)
                    {
                        // An empty saved slot holds nothing to restore.
                        if (slotInfo.ActionEntity == null)
                        {
                            continue;
                        }

                        LoadSlotInfo(slotInfo);
                    }
                }

                _buildingIndex = info.BuildingIndex;
            }
        }

        public IDictionary<string, Building> Buildings => _buildings;

        public Building GetBuilding(string id)
        {
            // A null id gives null instead of reaching the dictionary lookup.
            return id == null ? null : _buildings.GetValueOrDefault(id, null);
        }

        public Building GetBuilding(BuildingParams.SpecializationType specialization)
        {
            // If several buildings share a specialization, the first in dictionary order wins;
            // none gives null.
            return _buildings.Values.FirstOrDefault(b => b.Params.Specialization == specialization);
        }

        public BuildingParams GetNextBuildingParams(string id)
        {
            // A building not yet built has level 0, so this asks GameParams for level 1; callers
            // treat a null result as an error.
            return GameParams.Instance.GetBuilding(id, GetBuildingLevel(id) + 1);
        }

        public int GetBuildingLevel(string id)
        {
            var building = GetBuilding(id);
            return building == null ? 0 : building.Level;
        }

        public int GetBuildingLevel(BuildingParams.SpecializationType type)
        {
            var building = GetBuilding(type);
            return building == null ? 0 : building.Level;
        }

        public Construction GetConstruction(string id)
        {
            // Constructions are matched by building id, so at most one per building is expected;
            // CanStartConstruction keeps it that way.
            return Entities.FirstOrDefault(c => c.Id == id);
        }

        public Construction GetConstruction(int timelineId)
        {
            return Entities.FirstOrDefault(c => c.TimelineId == timelineId);
        }

        public IEnumerable<Construction> GetConstructionsInProgress()
        {
            return Entities.Where(c => c.IsActive);
        }

        public bool ConstructionExists(string id)
        {
            return Entities.Any(e => e.Id == id);
        }

        /// <summary>
        /// Checks run in order and the first failure is returned: next params, prerequisites, an
        /// existing construction, a busy specialization, a free slot, then the time limit.
        /// </summary>
        public VoidResult CanStartConstruction(string id, UserPlanet planet)
        {
            var nextReq = GetNextBuildingParams(id);
            if (nextReq == null)
            {
                return ErrorCode.Params_Null;
            }

            var result = Planet.ValidatePrerequisites(nextReq, 1);
            if (result != ErrorCode.None)
            {
                return result;
            }

            if (ConstructionExists(nextReq.Id))
            {
                return ErrorCode.Construction_AlreadyInProgress;
            }

            if (Planet.IsBuildingBusy(nextReq.Specialization))
            {
                return ErrorCode.Building_Busy;
            }

            // All is true on an empty slot list, so a planet with no slots also gets NoFreeSlots.
            if (Slots.All(s => !s.IsFree))
            {
                return ErrorCode.Construction_NoFreeSlots;
            }

            // A limit of zero or less means no new construction fits in the time that the bonus
            // slot has left.
            return NewActionEntityMaxTimeLimit > 0 
                ? ErrorCode.None 
                : ErrorCode.Construction_BuffSlotExpiresSooner;
        }

        public Construction CreateConstruction(BuildingParams buildingParams)
        {
            // The completion callback and the user's timelines are wired in here, as in the
            // overload below, so every construction reports back to OnConstructionDone.
            return new Construction(Planet.Id, buildingParams, OnConstructionDone, User.Timelines);
        }

        public Construction CreateConstruction(ConstructionInfo constructionInfo)
        {
            return new Construction(constructionInfo, OnConstructionDone, User.Timelines);
        }

        public VoidResult CanBuildInstantly(string building)
        {
            var nextParams = GetNextBuildingParams(building);
            if (nextParams == null)
            {
                return ErrorCode.Params_NullNext;
            }

            var construction = GetConstruction(building);
            // A construction that has not started is priced on its full time and resources; a
            // running one only on its remaining time.
            var totalCost = construction == null ?
                User.Timelines.CalculateInstantCost(nextParams.Time, SpeedUpParams.Sufs.Buildings.ToString(), nextParams.Resources) :
                User.Timelines.CalculateSpeedUpCost(construction.Timeline.RemainingTime, SpeedUpParams.Sufs.Buildings);
            return (User.PremiumModule.Has(totalCost) ? ErrorCode.None : ErrorCode.Premium_NotEnough);
        }

        public VoidResult CanBuildInstantly(int timelineId)
        {
            var construction = GetConstruction(timelineId);
            if (construction == null)
            {
                return ErrorCode.Construction_Null;
            }

            return CanBuildInstantly(construction.Id);
        }

        /// <summary>
        /// Makes no premium or prerequisite check of its own; CanBuildInstantly is the matching
        /// check.
        /// </summary>
        public VoidResult InstantBuild(string id)
        {
            var nextParams = GetNextBuildingParams(id);
            if (nextParams == null)
            {
                return ErrorCode.Params_NullNext;
            }

            var construction = GetConstruction(id);
            var isNew = false;
            if (construction == null)
            {
                isNew = true;
                // A construction created here is never put in a slot; it goes straight to instant
                // completion.
                construction = CreateConstruction(nextParams);
            }

            return InstantBuild(construction, isNew, nextParams);
        }

        public VoidResult InstantBuild(int timelineId)
        {
            var construction = GetConstruction(timelineId);
            if (construction == null)
            {
                return ErrorCode.Construction_Null;
            }

            // buildingParams is only read when isNew is true, so null is passed here.
            return InstantBuild(construction, false, null);
        }

        internal PlanetBuildingsInfo ToInfo()
        {
            // An empty building set is saved as null; only occupied, unfinished slots are saved.
            var info = new PlanetBuildingsInfo
            {
                Buildings = _buildings == null || _buildings.Count == 0 ? null : _buildings.Values.SelectAsArray(b => b.ToInfo()),
                SlotsInfo = GetSlotsInfo().ToList(),
                BuildingIndex = _buildingIndex
            };

            return info;
        }

        public IEnumerable<ConstructionSlotInfo> GetSlotsInfo()
        {
            return Slots.Where(s => s.Entity != null && !s.IsCompleted).Select(s => s.SetInfo(new ConstructionSlotInfo()));
        }

        private VoidResult InstantBuild(Construction construction, bool isNew, BuildingParams buildingParams)
        {
            var sufType = SpeedUpParams.Sufs.Buildings.ToString();
            // Remaining time is cut to whole seconds; it is read before InstantComplete, because
            // completion changes the timeline.
            var remainingSeconds = (uint)construction.Timeline.RemainingTime.TotalSeconds;
            var totalCost = isNew
                ? User.Timelines.CalculateInstantCost(buildingParams.Time, sufType, buildingParams.Resources)
                : User.Timelines.CalculateSpeedUpCost(remainingSeconds, sufType);

            construction.InstantComplete();

            User.PremiumModule.Spend(totalCost);
            User.Context.UserWarnings.OnBuildingPremiumUsage(User, construction, totalCost, remainingSeconds);
            User.Context.LocalMapWarnings.OnInstantBuildingComplete(User, Planet, construction);
            return ErrorCode.None;
        }

        public VoidResult StartConstruction(string id)
        {
            var nextParams = GetNextBuildingParams(id);
            if (nextParams == null)
            {
                return ErrorCode.Params_Null;
            }

            var construction = CreateConstruction(nextParams);

            // The slot is taken before resources are removed, so a failure here leaves the
            // planet's resources untouched.
            var result = AddActionEntityToSlot(construction);
            if (result != ErrorCode.None)
            {
                return result;
            }

            _buildingIndex++;

            Planet.RemoveResources(nextParams.Resources, RemoveResourcesReason.BuildStart);
            // The running time comes from the planet, so it can differ from the params Time used
            // to price an instant build.
            var total = Planet.CalculateDuration(nextParams);
            construction.Start(TimeSpan.FromSeconds(total), SpeedUpParams.Sufs.Buildings);
            User.Context.UserWarnings.OnBuildingResourceUsage(User, construction, _buildingIndex, false);
            User.Context.LocalMapWarnings.OnBuildingStart(User, Planet, construction);

            return ErrorCode.None;
        }

        public VoidResult CanCancelConstruction(string id)
        {
            var construction = GetConstruction(id);
            if (construction == null)
            {
                return ErrorCode.Construction_Null;
            }

            if (!construction.Timeline.IsActive)
            {
                return ErrorCode.Timeline_NotRunning;
            }

            if (construction.Timeline.IsTimeOver)
            {
                return ErrorCode.Timeline_IsDone;
            }

            return VoidResult.CreateSuccess();
        }

        /// <summary>
        /// Expects CanCancelConstruction to have passed; an unknown id leaves construction null.
        /// The full cost of the level is refunded.
        /// </summary>
        public VoidResult CancelConstruction(string id)
        {
            var construction = GetConstruction(id);
            var buildingParams = construction.Params;
            // Warnings are sent before Stop and RemoveEntity, while the construction is still in
            // place.
            User.Context.UserWarnings.OnBuildingResourceUsage(User, construction, _buildingIndex, true);
            User.Context.LocalMapWarnings.OnBuildingCancel(User, construction);
            construction.Stop();
            RemoveEntity(construction);
            Planet.AddResources(buildingParams.Resources, AddResourcesReason.BuildCancel);
            return ErrorCode.None;
        }

        private void OnConstructionDone(Construction construction)
        {
            // The slot is freed first, even when the level check below returns early.
            RemoveEntity(construction);

            var level = 0;
            BuildingParams prevParams = null;
            Building building;
            if (!_buildings.TryGetValue(construction.Id, out building))
            {
                building = new Building(construction.Params);
                _buildings.Add(building.Id, building);
            }
            else
            {
                level = building.Level;
                prevParams = building.Params;
            }

            // For example, a building already at level 3 and a construction for level 3 log a
            // warning and change nothing.
            if (level == construction.Params.Level)
            {
                SharedLogs.Instance.LogWarning($"OnConstructionDone invoked with the same level as existing building: {construction.Params.Id}:{level}");
                return;
            }

            // The previous params and the old level go to the planet, so a level 2 to 3 upgrade is
            // applied as a change from level 2.
            building.SetParams(construction.Params);
            Planet.ApplyBuildingEffect(building, prevParams);
            Planet.ChangeBuildingPower(building, level);

            // During the planet's start, effects and power are applied, but notifications, MCC
            // sync and the TWC reward are skipped.
            if (Planet.IsStart)
            {
                SharedLogs.Instance.LogError("OnConstructionDone cannot be called on start. User: " + Planet.User.Id);
                return;
            }

            // Level 1 counts as a new building; any higher level counts as an upgrade.
            if (construction.Level == 1)
            {
                User.Context.LocalMapWarnings.OnBuildingCompleted(User, Planet, construction);
            }
            else
            {
                User.Context.LocalMapWarnings.OnBuildingUpgraded(User, Planet, construction);
            }

            User.Context.UserWarnings.OnUnitUnlocked(User.Planets.Planet, building.Params);
            ProcessMCC(building);
            ProcessTwc(building);
        }

        public void UpdateLastDefeatedTimeStamp()
        {
            var now = SharedTime.Instance.Now;
            if (User.Galaxy.GetEntity(Planet.Id) is GalaxyPlanet galaxyPlanet)
            {
                galaxyPlanet.UpdateLastDefeatedTimeStamp(now);
            }
        }

        /// <summary>
        /// Copies the MCC level onto the galaxy planet; a lower level logs a warning but is still
        /// written.
        /// </summary>
        private void ProcessMCC(Building building)
        {
            if (building.Params.Specialization != BuildingParams.SpecializationType.MCC)
            {
                return;
            }

            if (User.Galaxy.GetEntity(Planet.Id) is GalaxyPlanet planet)
            {
                if (building.Level < planet.MccLevel)
                {
                    SharedLogs.Instance.LogWarning($"New mcc level is lower than current. Bld Planet: {Planet.UserName}, Found planet {planet.UserName}");
                }

                planet.MccLevel = building.Level;
            }
        }
        
        /// <summary>
        /// Only the first TWC level grants the configured reward buff; an empty item id or unknown
        /// item grants nothing.
        /// </summary>
        private void ProcessTwc(Building building)
        {
            if (building.Params.Specialization != BuildingParams.SpecializationType.TWC || building.Level != 1)
            {
                return;
            }

            var rewardItem = GameParams.Instance.TwcRewardItem;
            if (string.IsNullOrEmpty(rewardItem))
            {
                return;
            }

            var itemParams = GameParams.Instance.GetItem(rewardItem);
            if (itemParams == null)
            {
                return;
            }

            var item = new Buff(User, itemParams);
            item.Start();
            User.Buffs.NAddBuff(item);
        }

        /// <summary>
        /// Detaches every construction on teardown.
        /// </summary>
        public void Unsubscribe()
        {
            foreach (var entity in Entities)
            {
                entity.Unsubscribe();
            }
        }

        /// <summary>
        /// Base-class hook that turns saved ConstructionInfo into a Construction wired to this
        /// module's completion callback.
        /// </summary>
        protected override Construction LoadActionEntity(ConstructionInfo info)
        {
            return CreateConstruction(info);
        }
    }
}
