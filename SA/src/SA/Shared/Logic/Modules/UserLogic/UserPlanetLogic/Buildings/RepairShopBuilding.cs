/*
 * Runs a planet's unit repair workshop. Units in the user's warp slots are moved into maintenance
 * for an AM fee. They are then repaired, either over a timeline for metal or at once for premium
 * currency, and finally added back to the planet fleet. All repair state lives in the planet's
 * UnitRepairs list, which the constructor refills from saved TWCBuildingInfo and ToInfo writes
 * back out. Completed repairs reach the fleet only through ApplyCompletedRepair, either right
 * after an instant completion or in a batch through ApplyCompletedRepairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.TWC;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings
{
    public class RepairShopBuilding
    {
        private readonly UserPlanet _planet;

        /// <summary>
        /// Owner record for units added to the planet fleet from this workshop, passed to
        /// Fleet.AddUnits.
        /// </summary>
        private readonly RepairShopUnitOwner _unitOwner;

        public RepairShopBuilding(UserPlanet planet, TWCBuildingInfo info)
        {
            _planet = planet;
            _unitOwner = new RepairShopUnitOwner
            {
                UserId = planet.UserId,
                PlanetId = planet.Id
            };

            // A null RepairsInfo means there are no saved repairs, and null entries are skipped.
            if (info.RepairsInfo != null)
            {
                foreach (var repairInfo in info.RepairsInfo)
                {
                    if (repairInfo == null) continue;
                    // Restored repairs get the same completion callback as new ones, and Load then
                    // resumes each one's timeline from its saved process.
                    var unitRepair = new UnitRepair(_planet.User.Timelines, repairInfo, OnUnitRepairDone);
                    _planet.UnitRepairs.Add(unitRepair);
                    unitRepair.Load(repairInfo.TimelineProcess);
                }
            }

        }

        /// <summary>
        /// Every repair in UnitRepairs is written out, including completed repairs that have not
        /// yet been applied.
        /// </summary>
        public TWCBuildingInfo ToInfo()
        {
            var info = new TWCBuildingInfo
            {
                RepairsInfo = new List<UnitRepairInfo>(_planet.UnitRepairs.Count)
            };

            foreach (var unitRepair in _planet.UnitRepairs)
            {
                info.RepairsInfo.Add(unitRepair.ToInfo());
            }
            return info;
        }

        /// <summary>
        /// Only unfinished repairs count, so completed but unapplied repairs do not block a new
        /// one.
        /// </summary>
        public bool HasActiveRepairs()
        {
            return _planet.UnitRepairs.Any(r => !r.IsComplete);
        }

        /// <summary>
        /// Checks in order that a slot exists for the flight and that the planet holds the AM move
        /// cost, then defers to Warp.CanUseSlot.
        /// </summary>
        public VoidResult CanMoveToRepairShop(int flightId)
        {
            var slot = _planet.User.Warp.GetSlotByFlightId(flightId);

            if (slot == null)
            {
                return ErrorCode.TWC_NoSlotAssociatedWithFlight;
            }

            var units = slot.Contents.Units;

            var cost = GetMoveToRepairShopAMCost(units);

            if (!_planet.Has(cost))
            {
                return ErrorCode.TWC_NotEnoughResources;
            }

            var result = _planet.User.Warp.CanUseSlot(flightId);

            return result;
        }

        public VoidResult CanMoveAllToRepairWorkshop()
        {
            // Only slots whose CanWarp returns true are gathered, and their units are flattened
            // into one list for the maintenance check.
            var slots = _planet.User.Warp.Slots.Where(slot => slot.CanWarp()).ToList();

            var units = slots.SelectMany(slot => slot.Contents.Units).ToList();

            var result = _planet.User.Warp.CanMoveToMaintenance(units);

            if (result != ErrorCode.None)
            {
                return result;
            }

            return ErrorCode.None;
        }

        public VoidResult MoveAllToRepairShop()
        {
            var slots = _planet.User.Warp.Slots.Where(slot => slot.CanWarp()).ToList();

            var units = slots.SelectMany(slot => slot.Contents.Units).ToList();

            // The AM cost covers the units of every warpable slot together.
            var cost = GetMoveToRepairShopAMCost(units);

            var result = _planet.User.Warp.CanMoveToMaintenance(units);

            if (result != ErrorCode.None)
            {
                return result;
            }

            if (!_planet.Has(cost))
            {
                return ErrorCode.TWC_NotEnoughResources;
            }

            // Resources are checked before slots are used, so spending does not fail after the
            // slots are taken.
            slots.ForEach(slot => _planet.User.Warp.UseSlot(slot));

            return _planet.User.SpendResources(_planet, cost, RemoveResourcesReason.TwcRessurect);
        }

        /// <summary>
        /// Expects a flight id that CanMoveToRepairShop accepted, since the slot is dereferenced
        /// without a null check; the cost is taken from the slot's units before the slot is used.
        /// </summary>
        public VoidResult MoveToRepairShop(int flightId)
        {
            var slot = _planet.User.Warp.GetSlotByFlightId(flightId);
            var units = slot.Contents.Units;

            var cost = GetMoveToRepairShopAMCost(units);

            var result = _planet.User.Warp.UseSlot(flightId);

            if (result.Failure)
            {
                return result;
            }

            return _planet.User.SpendResources(_planet, cost, RemoveResourcesReason.TwcRessurect);
        }

        /// <summary>
        /// Checks run in this order: empty list, unit validity, one unfinished repair at a time,
        /// the metal cost against planet stock, and the units' presence in warp.
        /// </summary>
        public VoidResult CanStartRepairing(List<UnitInfo> units)
        {
            if (units == null || !units.Any())
            {
                return ErrorCode.TWC_NoUnitsToRepair;
            }

            var areValid = units.AreValid();
            if (areValid.Failure)
            {
                return areValid;
            }
            //check for repair limit of 1
            if (_planet.UnitRepairs.Any(r => !r.IsComplete))
            {
                return ErrorCode.TWC_RepairLimitReached;
            }

            var resources = GetRepairCost(units);

            bool hasResources = _planet.Has(resources);
            if (!hasResources)
            {
                return ErrorCode.TWC_NotEnoughResources;
            }
            bool hasUnits = _planet.User.Warp.HasUnits(units);
            if (!hasUnits)
            {
                return ErrorCode.TWC_NotEnoughUnitsInWarp;
            }

            return ErrorCode.None;
        }

        public VoidResult StartRepairing(List<UnitInfo> units)
        {
            if (units == null || !units.Any())
            {
                return ErrorCode.TWC_NoUnitsToRepair;
            }
            if (!_planet.User.Warp.HasUnits(units))
            {
                return ErrorCode.TWC_NotEnoughUnitsInWarp;
            }

            var building = _planet.GetBuilding(BuildingParams.SpecializationType.TWC);
            // The TWC building's repair-speed boost divides the total duration below.
            double repairSpeedBuildingBoost = building.Params.GetBuildingBoostValue<double>(BoostTypes.TwcRepairSpeed);

            var repair = CreateRepair(units);

            //iterate through all units, calculate their timings and sum all, that's what user will see on timeline
            double totalTime = GameParams.Instance.TWCTimeCoef * units.Sum(u => _planet.GetUnitProductionTime(GameParams.Instance.GetUnitParams(u.Id), u.Count));

            // Example: with TWCTimeCoef 0.5 and production times of 600 s and 400 s, the sum of
            // 1000 becomes 500 s, and a boost of 0.25 gives 500 / 1.25 = 400 s.
            totalTime /= (1 + repairSpeedBuildingBoost);

            repair.Start(System.TimeSpan.FromSeconds(totalTime), SpeedUpParams.Sufs.TWC);


            // Metal is spent only after the repair has been created and its timeline started.
            var resources = GetRepairCost(units);

            var removeResult = _planet.User.SpendResources(_planet, resources, RemoveResourcesReason.TwcRessurect);
            if (removeResult != ErrorCode.None)
            {
                return removeResult;
            }

            _planet.User.MarkChanged();
            _planet.User.Context.LocalMapWarnings.OnTWCRepairWorkshopUnitsAdded(_planet.User, units);
            //return empty success result
            return ErrorCode.None;
        }

        /// <summary>
        /// Builds a repair with the completion callback, takes its units out of warp maintenance
        /// and registers it. It does not start a timeline: StartRepairing starts one, and
        /// InstantRepair completes it at once.
        /// </summary>
        private UnitRepair CreateRepair(List<UnitInfo> units)
        {
            var repair = new UnitRepair(_planet.User.Timelines, units, OnUnitRepairDone);

            _planet.User.Warp.RemoveFromMaintenance(units);

            _planet.UnitRepairs.Add(repair);

            return repair;
        }

        /// <summary>
        /// Mirrors CanStartRepairing, but checks the premium balance against the instant cost
        /// instead of metal and warp stock.
        /// </summary>
        public VoidResult CanRepairInstanly(List<UnitInfo> units)
        {
            var areValid = units.AreValid();
            if (areValid.Failure)
            {
                return areValid;
            }

            if (HasActiveRepairs())
            {
                return ErrorCode.TWC_RepairLimitReached;
            }

            uint cost = GetInstantRepairCost(units);

            if (!_planet.User.PremiumModule.Has(cost))
            {
                return ErrorCode.Premium_NotEnough;
            }
            return ErrorCode.None;
        }

        public VoidResult InstantRepair(List<UnitInfo> units)
        {
            if (HasActiveRepairs())
            {
                return ErrorCode.TWC_RepairLimitReached;
            }

            var repair = CreateRepair(units);
            var cost = GetInstantRepairCost(units);
            _planet.User.PremiumModule.Spend(cost);

            // Captured before InstantComplete so that the premium usage warning can report the
            // seconds the repair would have taken.
            uint seconds = (uint)repair.RemainingTime.TotalSeconds;
            repair.InstantComplete();
            // Passing true makes ApplyCompletedRepair send the applied warning for this single
            // repair.
            ApplyCompletedRepair(repair, true);

            _planet.User.Context.UserWarnings.OnTwcPremiumUsage(_planet.User, units, cost, seconds);

            return ErrorCode.None;
        }

        /// <summary>
        /// Returns 0 for a null list or a total count of zero. The duration uses the same formula
        /// as StartRepairing without the building boost, and it is priced with the Fleet speed-up
        /// type together with the metal repair cost.
        /// </summary>
        public uint GetInstantRepairCost(List<UnitInfo> units)
        {
            if (units == null || units.Sum(x => x.Count) == 0)
            {
                return 0u;
            }
            //iterate through all units, calculate their timings and sum all, that's what user will see on timeline
            float duration = (float)GameParams.Instance.TWCTimeCoef * units.Sum(u => _planet.GetUnitProductionTime(GameParams.Instance.GetUnitParams(u.Id), u.Count));
            
            var resources = GetRepairCost(units);

            return _planet.User.Timelines.CalculateInstantCost(duration, SpeedUpParams.Sufs.Fleet.ToString(), resources);
        }

        /// <summary>
        /// Completion callback given to every UnitRepair; it only posts a map warning, and the
        /// units are not added to the fleet until a repair is applied.
        /// </summary>
        private void OnUnitRepairDone(UnitRepair unitRepair)
        {
            _planet.User.Context.LocalMapWarnings.OnTWCRepairWorkshopReviveComplete(_planet.User, unitRepair);
        }

        public VoidResult ApplyCompletedRepairs()
        {
            if (!_planet.UnitRepairs.Any())
            {
                return ErrorCode.None;
            }

            // Completed repairs are copied to a separate list first, because each apply removes
            // its repair from UnitRepairs.
            var completedUnitRepairs = _planet.UnitRepairs.Where(up => up.IsComplete).ToList();

            foreach (var unitRepair in completedUnitRepairs)
            {
                // False suppresses the per-repair warning, since one batched warning for all of
                // them follows.
                ApplyCompletedRepair(unitRepair, false);
            }

            _planet.User.Context.LocalMapWarnings.OnTWCRepairWorkshopRevivesApplied(_planet.User, completedUnitRepairs);

            return ErrorCode.None;
        }

        /// <summary>
        /// The IsApplied guard stops a repair's units from being added to the fleet twice.
        /// </summary>
        private void ApplyCompletedRepair(UnitRepair repair, bool singleCompletion)
        {
            if (repair.IsApplied)
            {
                return;
            }

            // Power is read before the units are added so that NotifyPowerChanged receives the old
            // value.
            var prevPower = _planet.User.GetPower();

            //adding repaired units into planet fleet
            _planet.Fleet.AddUnits(repair.UnitsToRepair.SafeCast<IFleetUnit>(), _unitOwner);
            //remove ready repair


            _planet.UnitRepairs.Remove(repair);
            repair.SetApplied();

            if (singleCompletion)
            {
                _planet.User.Context.LocalMapWarnings.OnTWCRepairWorkshopRevivesApplied(_planet.User, new[] { repair });
            }

            _planet.User.NotifyPowerChanged(prevPower);
        }

        public Resources GetRepairCost(IEnumerable<UnitInfo> units)
        {
            var gameParams = GameParams.Instance;

            // Sums the per-unit costs starting from Resources.Empty, so an empty sequence costs
            // nothing.
            var resources = units.Aggregate(Resources.Empty, (current, unit) => current + GetRepairCost(unit, gameParams));

            return resources;
        }


        public Resources GetRepairCost(UnitInfo unitInfo)
        {
            return GetRepairCost(unitInfo, GameParams.Instance);
        }

        /// <summary>
        /// Converts a unit's full price into metal only. Example: a price of 100 metal, 10 AM and
        /// 20 polymer, with AM and polymer coefficients of 2 and 1, gives 140. A discount
        /// coefficient of 0.5 and a bonus of 0.25 then give 140 × 0.5 / 1.25 = 56 per unit, and a
        /// count of 3 gives 168 metal.
        /// </summary>
        public Resources GetRepairCost(UnitInfo unit, GameParams gameParams)
        {
            double discount = gameParams.TWCDiscountCoef;
            double discountBonus = (double)_planet.User.Bonuses.GetBonus(BoostTypes.TWCRepairDiscount, string.Empty, 0);

            var unitResources = gameParams.GetUnitParams(unit.Id).Resources;

            double amToMetal = gameParams.TWCAmToMetalCoef;
            double polyToMetal = gameParams.TWCPolyToMetalCoef;

            double metal = unitResources.Metal + unitResources.AM * amToMetal + unitResources.Polymer * polyToMetal;

            metal = metal * discount / (1 + discountBonus) * unit.Count;

            return Resources.Create(Resources.Type.Metal, metal);
        }

        public Resources GetMoveToRepairShopAMCost(List<UnitInfo> units)
        {
            if (units == null || units.IsNullOrEmpty())
            {
                return Resources.Empty;
            }

            var gameParams = GameParams.Instance;

            double cost = 0;

            // The move coefficient is reduced by the fuel discount bonus, for example 0.1 × (1 −
            // 0.2) = 0.08.
            double discount = GameParams.Instance.TWCMoveCoef * (double)(1 - _planet.User.Bonuses.GetBonusReplaceable(BoostTypes.FuelDiscount, string.Empty, 0));

            cost = units.Aggregate(cost, (current, unit) =>
            {
                var unitResources = gameParams.GetUnitParams(unit.Id).Resources;
                // Rounded up per unit entry. Example: an AM value of 45 with a factor of 0.08 and
                // a count of 3 gives 10.8, which becomes 11 AM.
                var unitAmCost = Math.Ceiling(gameParams.CalculateResourcesValueIn(unitResources, Resources.Type.AM) * discount * unit.Count);

                return current + unitAmCost;
            });

            return new Resources
            {
                AM = cost,
            };

        }

        /// <summary>
        /// Looks up the repair by its timeline id. An inactive repair costs 0, so only an active
        /// one can fail the premium check.
        /// </summary>
        public ErrorCode CanInstantSpeedUpRepair(int timelineId)
        {
            UnitRepair timeline = _planet.UnitRepairs.FirstOrDefault(r => r.TimelineId == timelineId);

            if (timeline == null)
            {
                return ErrorCode.TWC_RepairNotFound;
            }
            uint cost = 0;
            string duration = SpeedUpParams.Sufs.TWC.ToString();
            if (timeline.IsActive)
            {
                var remainingTime = timeline.Timeline.RemainingTime;
                cost = _planet.User.Timelines.CalculateSpeedUpCost(remainingTime, duration);
            }

            return _planet.User.PremiumModule.Has(cost) ? ErrorCode.None : ErrorCode.Premium_NotEnough;
        }

        public VoidResult InstantSpeedUpRepair(int timelineId)
        {
            UnitRepair timeline = _planet.UnitRepairs.FirstOrDefault(r => r.TimelineId == timelineId);
            if (timeline == null)
            {
                return ErrorCode.TWC_RepairNotFound;
            }
            string durationType = SpeedUpParams.Sufs.TWC.ToString();
            // The total and remaining durations are read before InstantComplete so that the
            // speed-up warning can report them.
            uint originalDurationSec = (uint)timeline.TotalTime.TotalSeconds;
            var remainingTime = timeline.Timeline.RemainingTime;
            uint cost = 0;
            if (timeline.IsActive)
            {
                cost = _planet.User.Timelines.CalculateSpeedUpCost(remainingTime, durationType);
            }
            // Spend returns the amount actually taken, and any shortfall is reported as not enough
            // premium.
            uint spent = _planet.User.PremiumModule.Spend(cost);
            if (spent != cost)
            {
                return ErrorCode.Premium_NotEnough;
            }
            timeline.InstantComplete();
            ApplyCompletedRepair(timeline, true);
            _planet.User.Context.UserWarnings.OnSpeedUpPremiumUsage(_planet.User, durationType, originalDurationSec, (uint)remainingTime.TotalSeconds, cost);
            return ErrorCode.None;
        }
    }
}
