/*
 * Runs the unit production queue of a planet building. It checks requests, places UnitProduction
 * entities into the time-limited slots held by the base slot provider, and later moves finished
 * units into the planet's fleet. AddUnitProduction checks only the unit category and whether the
 * base accepts the entity; the fuller checks are in CanStartUnitProduction. Each production's
 * timeline calls OnUnitProductionDone on completion, but units reach the fleet only when
 * ApplyCompletedProductions or ApplyCompletedProduction runs. Subclasses supply the accepted
 * categories, the specialization and the limit boost types, and a per-building dictionary records
 * which unit ids are activated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using SA.Common;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using static SA.Shared.Logic.Modules.UserLogic.Flights.Fleet;
using SA.Shared.Logic.Storable;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.UserLogic;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings {
    public abstract class UnitProductionBuilding :
        ActionEntitySlotProvider<ActionEntityApplicableSlot<UnitProduction, UnitProductionInfo>,
            ActionEntityApplicableBonusSlot<UnitProduction, UnitProductionInfo>, UnitProduction,
            UnitProductionInfo> {
        /// <summary>
        /// Owner tag passed with every batch of produced units added to the fleet; it is built once
        /// from the planet's user id.
        /// </summary>
        private readonly ProductionUnitOwner _unitOwner;

        /// <summary>
        /// The planet must not be null, because its UserId is read at once; bonusSlotBoost goes
        /// straight to the base slot provider.
        /// </summary>
        protected UnitProductionBuilding([NotNull] UserPlanet planet, GameParameters.BoostTypes bonusSlotBoost) : base(
            planet, bonusSlotBoost) {
            this._unitOwner = new ProductionUnitOwner {
                UserId = planet.UserId
            };
        }

        public abstract IEnumerable<UnitParams.CategoryType> UnitTypes { get; }

        public abstract BuildingParams.SpecializationType SpecializationType { get; }

        public abstract GameParameters.BoostTypes ProductionLimit { get; }

        public abstract GameParameters.BoostTypes ProductionLimitBoost { get; }

        /// <summary>
        /// Unknown unit ids count as not activated, so a unit must go through ActivateUnit before
        /// CanStartUnitProduction accepts it.
        /// </summary>
        public bool IsUnitActivated(string unitId) {
            return this._activatedUnits.GetValueOrDefault(unitId, false);
        }

        /// <summary>
        /// Sets the flag without consulting CanActivateUnit, then raises a local map warning;
        /// activating twice just writes true again.
        /// </summary>
        public void ActivateUnit(string unitId) {
            this._activatedUnits[unitId] = true;
            this.Planet.User.Context.LocalMapWarnings.OnUnitActivated(this.Planet.User);
        }

        /// <summary>
        /// Validates the planet's prerequisites with a count of zero, whereas
        /// CanStartUnitProduction passes the real count.
        /// </summary>
        public ErrorCode CanActivateUnit(string unitId) {
            return this.Planet.ValidatePrerequisites(
                GameParameters.GameParams.Instance.GetUnitParams(unitId), 0);
        }

        /// <summary>
        /// Lazy query over the activation map, so it reflects activations made before it is
        /// enumerated.
        /// </summary>
        public IEnumerable<string> GetAllActivatedUnits() {
            return from kvp in this._activatedUnits
                   where kvp.Value
                   select kvp.Key;
        }

        /// <summary>
        /// CanStartUnitProduction refuses any request when this count is zero.
        /// </summary>
        public int FreeUnitProcesses {
            get { return base.Slots.Count(s => s.IsFree); }
        }

        /// <summary>
        /// Returns null both for a category outside UnitTypes and for a slot the base refuses, so
        /// the result alone doesn't tell these cases apart.
        /// </summary>
        public UnitProduction AddUnitProduction([NotNull] UnitParams unit, int count) {
            bool categoryNotAllowed =
                this.UnitTypes.All(c => c != unit.Category);
            UnitProduction result;
            if (categoryNotAllowed) {
                result = null;
            } else {
                // The completion callback and the applicable type derived from SpecializationType
                // are attached here; LoadActionEntity repeats the same wiring for saved
                // productions.
                UnitProduction unitProduction = new UnitProduction(this.Planet.Id, unit, count,
                    this.OnUnitProductionDone, this.Planet.User.Timelines,
                    this.GetApplicableType());
                bool notAdded = base.AddActionEntityToSlot(unitProduction) != ErrorCode.None;
                if (notAdded) {
                    result = null;
                } else {
                    result = unitProduction;
                }
            }

            return result;
        }

        public VoidResult ApplyCompletedProductions() {
            // Copied with ToList before the loop, because ApplyCompletedProduction removes
            // entities from the slots this query reads.
            List<UnitProduction> productionInfos = (from slot in base.Slots
                                                    where slot.Entity != null && slot.Entity.IsComplete
                                                    select slot.Entity).ToList<UnitProduction>();
            bool noneCompleted = productionInfos.Count == 0;
            VoidResult result;
            if (noneCompleted) {
                result = ErrorCode.None;
            } else {
                foreach (UnitProduction current in productionInfos) {
                    // Passing false skips the per-item warning, and one batched warning for the
                    // whole collected list follows the loop.
                    this.ApplyCompletedProduction(current, false);
                }

                this.Planet.User.Context.LocalMapWarnings.OnUnitProductionsApplied(this.Planet.User, this.Planet,
                    productionInfos);
                result = VoidResult.CreateSuccess(null);
            }

            return result;
        }

        /// <summary>
        ///     Applies the completed productions.
        /// 
        ///     Production is a separate process, so even if production is complete, it may not be processed yet. This method is
        ///     used to add
        ///     any complete productions after the user has logged-in.
        /// </summary>
        public void ApplyCompletedProduction(UnitProduction unitProduction, bool singleCompletion) {
            bool isApplied = unitProduction.IsApplied;
            // A production that is already applied is skipped, so repeated calls don't add its
            // units twice.
            if (!isApplied) {
                // get the user not the planet, if we have multiple capitals, the user pointer could change on planet
                long previousPower = this.User.Power;
                // The production becomes a single Fleet.Unit of its params and count, wrapped as a
                // one-element sequence for AddUnits.
                VoidResult result =
                    this.Planet.Fleet.AddUnits(
                        new Flights.Fleet.Unit(unitProduction.Params, unitProduction.Count).Yield().Cast<IFleetUnit>(),
                        this._unitOwner);
                bool failure = result.Failure;
                // On failure the entity stays in its slot and unapplied, so a later apply call
                // tries it again.
                if (failure) {
                    SharedLogs.Instance.LogError(string.Format("Failed to add produced unit {0} for user {1}",
                        unitProduction.Id, this.User.Id));
                } else {
                    // Removal and SetApplied happen only after the fleet has accepted the units.
                    base.RemoveEntity(unitProduction);
                    unitProduction.SetApplied();
                    if (singleCompletion) {
                        this.Planet.User.Context.LocalMapWarnings.OnUnitProductionsApplied(this.Planet.User, this.Planet,
                            new List<UnitProduction> {unitProduction});
                    }

                    // Power is compared against the value read before the units were added.
                    this.User.NotifyPowerChanged(previousPower);
                }
            }
        }

        public VoidResult CancelUnitProduction(string id) {
            // Matches by unit params id, not by production id, so with several productions of one
            // unit only the first found is cancelled.
            UnitProduction unitProduction =
                base.Entities.FirstOrDefault(
                    p => p.Params.Id == id);
            bool notFound = unitProduction == null;
            VoidResult result;
            if (notFound) {
                result = ErrorCode.Unit_ProductionNull;
            } else {
                unitProduction.Stop();
                base.RemoveEntity(unitProduction);
                // Refund is unit resources × count × RefundUnitProduction; for example, with a
                // factor of 0.5 and a count of 4, two units' worth of resources comes back.
                Resources resources = unitProduction.Params.Resources * unitProduction.Count *
                                GameParameters.GameParams.Instance.RefundUnitProduction;
                this.Planet.User.Context.UserWarnings.OnProductionResourceUsage(this.Planet.User, unitProduction, 0,
                    true);
                this.Planet.AddResources(resources, World.GalaxyLogic.AddResourcesReason.UnitProductionCancel);
                result = ErrorCode.None;
            }

            return result;
        }

        public void LoadUnitProduction(ActionEntitySlotInfo<UnitProductionInfo> slotInfo) {
            // Slot infos with no entity are ignored, so empty saved slots never reach
            // LoadSlotInfo.
            bool noEntity = slotInfo.ActionEntity == null;
            if (!noEntity) {
                base.LoadSlotInfo(slotInfo);
            }
        }

        /// <summary>
        /// Rebuilds a saved production with the same callback and applicable type that
        /// AddUnitProduction uses.
        /// </summary>
        protected override UnitProduction LoadActionEntity(UnitProductionInfo info) {
            return new UnitProduction(this.Planet.Id, info, this.OnUnitProductionDone,
                this.Planet.User.Timelines, this.GetApplicableType());
        }

        public DataResult<UnitProduction> GetActiveProduction(string id) {
            // Looks up by production id, unlike CancelUnitProduction; a production that is found
            // but not active yields Timeline_NotRunning instead of the entity.
            UnitProduction unitProduction = base.Entities.FirstOrDefault(p => p.Id == id);
            bool notFound = unitProduction == null;
            DataResult<UnitProduction> result;
            if (notFound) {
                result = ErrorCode.Unit_Null;
            } else {
                bool isActive = unitProduction.IsActive;
                if (isActive) {
                    result = unitProduction;
                } else {
                    result = ErrorCode.Timeline_NotRunning;
                }
            }

            return result;
        }

        public DataResult<UnitProduction> GetActiveProduction() {
            // Takes the first active production in entity order, or Unit_Null when none is
            // running.
            UnitProduction unitProduction = this.GetActiveProductions().FirstOrDefault<UnitProduction>();
            bool notFound = unitProduction == null;
            DataResult<UnitProduction> result;
            if (notFound) {
                result = ErrorCode.Unit_Null;
            } else {
                result = unitProduction;
            }

            return result;
        }

        public DataResult<UnitProduction> GetCompletedProduction() {
            UnitProduction unitProduction = this.GetCompletedProductions().FirstOrDefault<UnitProduction>();
            bool notFound = unitProduction == null;
            DataResult<UnitProduction> result;
            if (notFound) {
                result = ErrorCode.Unit_Null;
            } else {
                result = unitProduction;
            }

            return result;
        }

        /// <summary>
        /// Both queries are lazy and read the entities only when enumerated.
        /// </summary>
        public IEnumerable<UnitProduction> GetActiveProductions() {
            return from p in base.Entities
                   where p.IsActive
                   select p;
        }

        public IEnumerable<UnitProduction> GetCompletedProductions() {
            return from p in base.Entities
                   where p.IsComplete
                   select p;
        }

        /// <summary>
        /// Matches by unit params id whatever the production's state, returning null when none is
        /// found.
        /// </summary>
        public UnitProduction GetUnitInProduction(string id) {
            return base.Entities.FirstOrDefault(unitProduction => unitProduction.Params.Id == id);
        }

        public UnitProduction GetUnitInCompletedProduction(string id) {
            return base.Entities.FirstOrDefault(unitProduction =>
                unitProduction.Params.Id == id && unitProduction.IsComplete);
        }

        /// <summary>
        /// Releases every slot entity's subscriptions and skips empty slots.
        /// </summary>
        public void Unsubscribe() {
            foreach (UnitProduction current in from s in base.Slots
                                               select s.Entity) {
                bool hasEntity = current != null;
                if (hasEntity) {
                    current.Unsubscribe();
                }
            }
        }

        public int MaxUnitProduction {
            get {
                // Reads the replaceable ProductionLimit bonus (defaulting to 0) and truncates it
                // to int; the ProductionLimitBoost bonus is then applied on top.
                int bonusReplaceable =
                    (int) this.Planet.User.Bonuses.GetBonusReplaceable(this.ProductionLimit, string.Empty, 0m);
                return this.Planet.User.Bonuses.ApplyBonusTo(bonusReplaceable, this.ProductionLimitBoost);
            }
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure is returned: count, free slot, slot
        /// time, activation, specialization building, construction, unit limit, prerequisites.
        /// </summary>
        public virtual VoidResult CanStartUnitProduction(string id, int count) {
            bool invalidCount = count <= 0;
            VoidResult result;
            if (invalidCount) {
                result = VoidResult.CreateFailed(ErrorCode.Unit_InvalidCount,
                    "Unit production count requested is " + count);
            } else {
                bool noFreeSlot = this.FreeUnitProcesses <= 0;
                if (noFreeSlot) {
                    result = VoidResult.CreateFailed(ErrorCode.Unit_NoFreeSlots,
                        "Unit production no free process slots");
                } else {
                    UnitParams unitParams = GameParameters.GameParams.Instance.GetUnitParams(id);
                    // The base's NewActionEntityMaxTimeLimit at zero or below is treated as no
                    // slot having time left for a new entity.
                    bool noSlotTime = this.NewActionEntityMaxTimeLimit <= 0;
                    if (noSlotTime) {
                        result = VoidResult.CreateFailed(ErrorCode.Unit_BuffSlotExpiresSooner,
                            "Unit production no free slot with enough time");
                    } else {
                        bool notActivated = !this.IsUnitActivated(id);
                        if (notActivated) {
                            result = VoidResult.CreateFailed(ErrorCode.Unit_NotActivated, null);
                        } else {
                            // Fetches the planet's building of this specialization so its id can
                            // be matched against the construction in progress.
                            Building building = this.Planet.GetBuilding(this.SpecializationType);
                            bool noBuilding = building == null;
                            if (noBuilding) {
                                result = VoidResult.CreateFailed(ErrorCode.Unit_NoBuilding,
                                    "Unit production no unit building");
                            } else {
                                bool underConstruction = this.Planet.ConstructionInProgress != null &&
                                             this.Planet.ConstructionInProgress.Id == building.Id;
                                if (underConstruction) {
                                    result = VoidResult.CreateFailed(ErrorCode.Unit_BuildingUnderConstruction,
                                        "Unit production building is in construction");
                                } else {
                                    int maxUnitProduction = this.MaxUnitProduction;
                                    // Units needed is the per-unit Units value times count; for
                                    // example, 3 × 10 = 30 against a maximum of 25 fails with
                                    // Unit_QueueLimit.
                                    long unitsNeeded = unitParams.Units * count;
                                    bool overLimit = unitsNeeded > maxUnitProduction;
                                    if (overLimit) {
                                        result = VoidResult.CreateFailed(ErrorCode.Unit_QueueLimit,
                                            "Unit production need " + unitsNeeded + " but max is " + maxUnitProduction);
                                    } else {
                                        ErrorCode errorCode = this.Planet.ValidatePrerequisites(unitParams, count);
                                        bool prerequisitesMismatch = errorCode != ErrorCode.None;
                                        if (prerequisitesMismatch) {
                                            // A prerequisite failure is also reported as
                                            // Unit_QueueLimit, with the underlying code carried in
                                            // the message.
                                            result = VoidResult.CreateFailed(ErrorCode.Unit_QueueLimit,
                                                "Unit production prerequisites mismatch " + errorCode);
                                        } else {
                                            result = VoidResult.CreateSuccess(null);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Only raises the completion warning; the units are added to the fleet later, when the
        /// completed production is applied.
        /// </summary>
        private void OnUnitProductionDone(UnitProduction unitProduction) {
            this.Planet.User.Context.LocalMapWarnings.OnUnitProductionComplete(this.Planet.User, this.Planet,
                unitProduction);
        }

        private ApplicableEntityType GetApplicableType() {
            ApplicableEntityType result = default(ApplicableEntityType);
            // UnitManufacturer maps to UnitProduction and CyberPlant to DefenceUnitProduction; any
            // other specialization throws, so such a subclass fails on its first add or load.
            switch (this.SpecializationType) {
                case BuildingParams.SpecializationType.UnitManufacturer:
                    result = ApplicableEntityType.UnitProduction;
                    break;
                case BuildingParams.SpecializationType.CyberPlant:
                    result = ApplicableEntityType.DefenceUnitProduction;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("SpecializationType", this.SpecializationType,
                        string.Empty);
            }

            return result;
        }

        public IEnumerable<UnitProductionSlotInfo> GetSlotsInfo() {
            // Yields info only for occupied slots that are not yet completed, filling a fresh
            // UnitProductionSlotInfo for each slot.
            return from s in base.Slots
                   where s.Entity != null && !s.IsCompleted
                   select s.SetInfo<UnitProductionSlotInfo>(new UnitProductionSlotInfo());
        }

        /// <summary>
        /// Activation map keyed by unit id; ActivateUnit only ever writes true into it.
        /// </summary>
        private readonly Dictionary<string, bool> _activatedUnits = new Dictionary<string, bool>();
    }
}
