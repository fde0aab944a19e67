/*
 * Holds a fleet's units, through a UnitContainer built by a replaceable static factory, along with
 * its cargo, and keeps capacity and per-category power as derived totals. UpdateFleetStats applies
 * per-unit deltas to those totals and passes each power delta to the power owner. While the
 * container holds units, the fleet listens to bonus added and removed events, and relevant boosts
 * trigger a full rebuild of capacity and power. Cargo is capped by StorageLimit and filled metal
 * first, then polymer, then AM. Static helpers compute unit power from game parameters and
 * optional boosts, and converters turn units into UnitInfo or EntityInfo lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SA.Common;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Bonuses;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.SharedLogic.Modules.UserLogic;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.UserLogic;
using System.Linq;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
	public sealed class Fleet : FleetBase, ICombatFleet
	{
		/// <summary>
		/// Immutable pairing of unit parameters with a count; Id is null when Params is null.
		/// </summary>
		public sealed class Unit : IFleetUnit
		{
			public string Id => Params?.Id;
			public UnitParams Params { get; }

			public int Count { get; }

			public Unit(UnitParams unitParams, int count)
			{
				Params = unitParams;
				Count = count;
			}
		}

		/// <summary>
		/// Splits a load into its debris part and its captured part, so AddResources can fill
		/// debris before captured resources.
		/// </summary>
		public struct ResourcesToLoad
		{
			public ResourcesToLoad(Resources capturedDebris, Resources capturedResources)
			{
				CapturedDebris = capturedDebris;
				CapturedResources = capturedResources;
			}

			public Resources CapturedDebris { get; }
			public Resources CapturedResources { get; }
		}

		/// <summary>
		/// Static and settable, so replacing it changes the container of every Fleet constructed
		/// afterwards; the constructor calls it with the possibly null unit owner and the new
		/// fleet.
		/// </summary>
		public static Func<IUnitOwner, Fleet, UnitContainer> UnitContainerFactory { get; set; } = (uml, f) => new UnitContainer(f, uml);

		private readonly UnitContainer _unitContainer;

		/// <summary>
		/// Running power totals per unit category, changed by UpdateFleetStats and cleared and
		/// rebuilt by RecalculateStats.
		/// </summary>
		private readonly FleetPower _fleetPower = new FleetPower();
		private readonly IPowerOwner _powerOwner;

		private Resources _resources;

		public Fleet(IBonusApplicator bonusApp, IPowerOwner powerOwner = null, IUnitOwner unitOwner = null)
		{
			// A null power owner becomes EmptyPowerOwner.Instance, so later power notifications
			// need no null checks.
			_powerOwner = powerOwner ?? EmptyPowerOwner.Instance;
			BonusApplicator = bonusApp;
			// BonusApplicator is already assigned here, so the factory receives a fleet whose
			// bonus applicator is set, although _unitContainer itself is not yet.
			_unitContainer = UnitContainerFactory(unitOwner, this);
		}

		public Fleet(FleetInfo info, IBonusApplicator bonusApp, IPowerOwner powerOwner = null, IUnitOwner unitOwner = null) : this(bonusApp, powerOwner, unitOwner)
		{
			// Cargo is assigned directly instead of through AddResources, so it is not cut to
			// StorageLimit, which would still be based on a Capacity of zero at this point.
			_resources = info.Resources;
			AddUnits(info.Units.SafeCast<IFleetUnit>());
		}

		public IBonusApplicator BonusApplicator { get; }
		public IUnitOwner Owner => _unitContainer.Owner;

		public override ReadOnlyCollection<Unit> Units => _unitContainer.Units;
		public UnitContainer UnitContainer => _unitContainer;
		public Resources Resources => _resources;

		public decimal Capacity { get; private set; }

		public int UnitsCount => Units.Sum(unit => unit.Count);

		/// <summary>
		/// Remaining cargo room: with Capacity 1000 and a resources total of 600, this is 400.
		/// </summary>
		public double StorageLimit => (double) Capacity - Resources.Total;

		/// <summary>
		/// Sums the Units parameter of each group multiplied by its count, e.g. two groups of 3×5
		/// and 2×10 give 35.
		/// </summary>
		public long UnitsVolume => Units.Sum(u => u.Params.Units * u.Count);

		public long CombatShipUnitsPower => _fleetPower.GetPowerOfType(UnitParams.CategoryType.Combat);
		public long CivilShipUnitsPower => _fleetPower.GetPowerOfType(UnitParams.CategoryType.Civil);
		public long DefenseUnitsPower => _fleetPower.GetPowerOfType(UnitParams.CategoryType.Defense);

		// для ICombatFleet
		public IEnumerable<ICombatFleet> SubFleets => this.Yield();

		public long ShipUnitsPower => CombatShipUnitsPower + CivilShipUnitsPower;
		public long TotalUnitsPower => ShipUnitsPower + DefenseUnitsPower;


		/// <summary>
		/// Removing each handler before adding it keeps exactly one subscription per event, however
		/// often AddUnits or AddFleet call this.
		/// </summary>
		private void Subscribe()
		{
			BonusApplicator.OnBonusAdded -= RecalculateStats;
			BonusApplicator.OnBonusAdded += RecalculateStats;

			BonusApplicator.OnBonusRemoved -= RecalculateStats;
			BonusApplicator.OnBonusRemoved += RecalculateStats;
		}

		private void Unsubscribe()
		{
			BonusApplicator.OnBonusAdded -= RecalculateStats;
			BonusApplicator.OnBonusRemoved -= RecalculateStats;
		}


		public FleetInfo ToInfo()
		{
			return new FleetInfo
			{
				Units = ConvertUnitsToUnitsInfo(Units),
				Resources = _resources
			};
		}

		public bool HasUnits()
		{
			return Units.Any();
		}

		public VoidResult AddUnits(List<UnitInfo> units, IUnitOwner owner = null)
		{
			return AddUnits(units.AsEnumerable(), owner);
		}

		public VoidResult AddUnits(UnitInfo[] units, IUnitOwner owner = null)
		{
			return AddUnits(units.AsEnumerable(), owner);
		}

		public VoidResult AddUnits(IEnumerable<UnitInfo> units, IUnitOwner owner = null)
		{
			return AddUnits(units.SafeCast<IFleetUnit>(), owner);
		}

		public VoidResult AddUnits(IEnumerable<IFleetUnit> units, IUnitOwner owner = null)
		{
			var result = _unitContainer.AddUnits(units, owner);
			// Subscribes only when the container holds at least one unit in total after the
			// addition.
			if(_unitContainer.Units.Sum(u => u.Count) > 0)
				Subscribe();
			return result;
		}

		public VoidResult RemoveUnits(List<UnitInfo> units, IUnitOwner owner = null)
		{
			return RemoveUnits(units.AsEnumerable(), owner);
		}

		public VoidResult RemoveUnits(UnitInfo[] units, IUnitOwner owner = null)
		{
			return RemoveUnits(units.AsEnumerable(), owner);
		}

		public VoidResult RemoveUnits(IEnumerable<UnitInfo> units, IUnitOwner owner = null)
		{
			return RemoveUnits(units.SafeCast<IFleetUnit>(), owner);
		}

		public VoidResult RemoveUnits(IEnumerable<IFleetUnit> units, IUnitOwner owner = null)
		{
			var result = _unitContainer.RemoveUnits(units, owner);
			// Once the total count reaches zero the fleet stops reacting to bonus changes.
			if(_unitContainer.Units.Sum(u => u.Count) <= 0)
				Unsubscribe();
			return result;
		}

		public VoidResult AddFleet(Fleet sourceFleet, IEnumerable<IFleetUnit> unitsToAdd)
		{
			// Materialised once so that the same units are removed from the source and then added
			// here.
			var addedArray = unitsToAdd.Select(z => z.AsFleetUnit()).ToArray();

			// The source container is removed from first; if that fails nothing is added to this
			// fleet.
			var removeResult = sourceFleet._unitContainer.RemoveUnits(addedArray.SafeCast<IFleetUnit>(), Owner);
			if(removeResult.Failure)
				return removeResult;

			var result = _unitContainer.AddUnits(addedArray.SafeCast<IFleetUnit>(), sourceFleet.Owner);

			if(result.Failure)
				return result;

			if(_unitContainer.Units.Sum(u => u.Count) > 0)
				Subscribe();

			return ErrorCode.None;
		}

		/// <summary>
		/// Moves or copies every unit of the source. With removeFromAdded false the source keeps
		/// its units, so the same units are then counted in both fleets.
		/// </summary>
		public VoidResult AddFleet(Fleet sourceFleet, bool removeFromAdded = false)
		{
			if(sourceFleet == null)
				return ErrorCode.Fleet_Null;

			// Read before any change, so NotifyPowerChanged receives the power as it was before
			// the merge.
			var startPow = _powerOwner.GetPower();
			// A snapshot, so the set added here is the one read before the source container is
			// changed.
			var groupedUnits = sourceFleet._unitContainer.Units.ToArray();
			if(removeFromAdded)
			{
				var removeResult = sourceFleet._unitContainer.RemoveUnits(groupedUnits.SafeCast<IFleetUnit>(), Owner);
				if(removeResult.Failure)
					return removeResult;
			}

			var result = _unitContainer.AddUnits(groupedUnits.SafeCast<IFleetUnit>(), sourceFleet.Owner);

			if (result.Failure)
				return result;

			if(_unitContainer.Units.Sum(u => u.Count) > 0)
				Subscribe();

			_powerOwner.NotifyPowerChanged(startPow);
			return ErrorCode.None;
		}


		public int GetUnitCount(string unitId)
		{
			// Gives 0 for an id the container does not hold.
			return _unitContainer.GetUnit(unitId)?.Count ?? 0;
		}

		/// <summary>
		/// Works out the share that fits into StorageLimit, adds it to the cargo and returns that
		/// share to the caller.
		/// </summary>
		public Resources DistributeResources(Resources resources)
		{
			var loaded = Resources.DistributeResources(resources, StorageLimit);
			this.AddResources(loaded);

			return loaded;
		}

		public void AddResources(Resources resources)
		{
			AddResources(resources, StorageLimit, ref _resources);
		}

		public void AddResources(ResourcesToLoad resourcesToLoad)
		{
			// StorageLimit is read again before the second call, after debris has been added, so
			// debris has priority and captured resources only get the room that is left.
			AddResources(resourcesToLoad.CapturedDebris, StorageLimit, ref _resources);
			AddResources(resourcesToLoad.CapturedResources, StorageLimit, ref _resources);
		}

		/// <summary>
		/// Fills one resource after another with a shrinking limit. Example: with a limit of 100
		/// and an offer of metal 70, polymer 50 and AM 20, the cargo gains 70 metal, 30 polymer and
		/// no AM.
		/// </summary>
		private static void AddResources(Resources resources, double limit, ref Resources resourcesStorage)
		{
			var am = Math.Min(limit, resources.Metal);
			resourcesStorage.Metal += am;
			limit -= am;

			am = Math.Min(limit, resources.Polymer);
			resourcesStorage.Polymer += am;
			limit -= am;

			resourcesStorage.AM += Math.Min(limit, resources.AM);
		}

		public ResourcesToLoad CalculateRecycledAndCapturedResources(Resources recycledDebris, Resources resourcesForCapture)
		{
			var capacity = StorageLimit;

			// Debris and resources for capture are distributed together against one limit, then
			// split into a debris part and a captured part that is whatever remains of the loaded
			// total.
			var loadedResources = Resources.DistributeResources(recycledDebris + resourcesForCapture, capacity);

			var recycledLoaded = recycledDebris - (recycledDebris - loadedResources);
			var stolenLoaded = loadedResources - recycledLoaded;

			return new ResourcesToLoad(recycledLoaded, stolenLoaded);
		}

		public Resources UnloadCargo()
		{
			var resources = Resources;
			ClearResources();
			return resources;
		}

		private void ClearResources()
		{
			_resources.Clear();
		}


		/// <summary>
		/// Only HP, damage and cargo capacity boosts feed into the stats computed here, so other
		/// boost types do not trigger a rebuild.
		/// </summary>
		private void RecalculateStats(BoostTypes type)
		{
			switch(type)
			{
				case BoostTypes.HpBoost:
				case BoostTypes.DamageBoost:
				case BoostTypes.FleetResourceCapacity:
					RecalculateStats();
					break;
			}
		}

		/// <summary>
		/// Gives 0 for a null or empty list; each unit id is looked up in GameParams.
		/// </summary>
		public static long CalculateFleetUnits(List<UnitInfo> units)
		{
			if(units.IsNullOrEmpty())
			{
				return 0;
			}
			var currentUnits = 0L;
			foreach (var unit in units)
			{
				currentUnits += GameParams.Instance.GetUnitParams(unit.Id).Units * unit.Count;
			}
			return currentUnits;
		}

		public static long CalculateTotalPower(IEnumerable<UnitInfo> units, IPowerApplicator powerApplicator)
		{
			if(units == null)
				return 0;

			var gameParams = GameParams.Instance;
			var totalPower = 0L;

			foreach(var unit in units)
			{
				var unitParams = gameParams.GetUnitParams(unit.Id);
				totalPower += CalculateFleetPower(unitParams, unit.Count, powerApplicator);
			}

			return totalPower;
		}

		/// <summary>
		/// Power is (damage + hp / KHp) × FleetPowerFactor, truncated to long and scaled again by
		/// CivilK for civil units. Example: damage 10, hp 200 and KHp 20 give 20, and a factor of
		/// 1.5 gives 30. Boosts are applied per unit id only when an applicator is given.
		/// </summary>
		public static long CalculateUnitPower(UnitParams unitParams, IPowerApplicator powerApplicator = null)
		{
			var hp = unitParams.Hp;
			var dmg = unitParams.Damage;

			if(powerApplicator != null)
			{
				hp = powerApplicator.ApplyTo(hp, BoostTypes.HpBoost, unitParams.Id);
				dmg = powerApplicator.ApplyTo(dmg, BoostTypes.DamageBoost, unitParams.Id);
			}

			var power = (long) ((dmg + hp / GameParams.Instance.KHp) * GameParams.Instance.FleetPowerFactor);

			if (dmg < 0 || hp < 0)
			{
				// lets find some bugs that cause negative shield and damage
				SharedLogs.Instance.LogError($"Id({unitParams.Id}) Damage = {dmg} Hp = {hp}");
			}

			if(unitParams.Category == UnitParams.CategoryType.Civil)
				power = (long) (power * GameParams.Instance.CivilK);

			return power;
		}

		public static long CalculateFleetPower(UnitParams unitParams, int count, IPowerApplicator powerApplicator)
		{
		    var oneUnitPower = CalculateUnitPower(unitParams, powerApplicator);
			// A negative count gives negative power, which UpdateFleetStats uses as a delta when
			// units are removed.
			var power = oneUnitPower * count;

			return power;
		}

		/// <summary>
		/// Adds every group as a positive delta starting from the current totals, then checks
		/// capacity against a recount.
		/// </summary>
		private void UpdateFleetStats()
		{
			foreach(var groupedUnit in Units)
			{
				UpdateFleetStats(groupedUnit.Params, groupedUnit.Count);
			}
			CapacityCheck();
		}

		/// <summary>
		/// Обновляет параметры флота исходя из предоставленных параметров юнита
		/// </summary>
		/// <param name="unitParams">Параметры юнита</param>
		/// <param name="deltaCount">На сколько изменилось количество юнитов (положительное или отрицательное)</param>
		public void UpdateFleetStats(UnitParams unitParams, int deltaCount)
		{
			UpdateFleetCapacity(unitParams, deltaCount);

			// The fleet's BonusApplicator is used as the power applicator, so the current boosts
			// are part of the delta.
			var deltaFleetPower = CalculateFleetPower(unitParams, deltaCount, BonusApplicator);

			var prevFleetPower = _fleetPower.GetPowerOfType(unitParams.Category);
            _fleetPower.AddToPowerOfType(unitParams.Category, deltaFleetPower);
		    var newFleetPower = _fleetPower.GetPowerOfType(unitParams.Category);

		    if(newFleetPower < 0)
		    {
		        SharedLogs.Instance.LogError($"Fleet power is negative. UnitParams: Id = {unitParams.Id} UnitCount = {deltaCount} Prev FP = {prevFleetPower} Delta FP = {deltaFleetPower}. Stack: {new System.Diagnostics.StackTrace()}");
            }

			// The owner receives the delta and not the new total, so its value builds up across
			// calls.
			ChangeOwnerFleetPower(unitParams.Category, deltaFleetPower);
		}

		private void UpdateFleetCapacity(UnitParams unitParams, int deltaCount)
		{
			// Defense units never change cargo capacity.
			if(unitParams.Category == UnitParams.CategoryType.Defense)
				return;

			var unitCapacity = GetUnitCapacityWithBonus(unitParams);

			var delta = unitCapacity * deltaCount;

			var newCapacity = Capacity + delta;
			// A capacity that would fall below zero is logged and set to zero.
			if(newCapacity < 0)
			{
				SharedLogs.Instance.LogError($"Fleet capacity is negative: {Capacity.ToString(System.Globalization.CultureInfo.InvariantCulture)}, delta: {delta.ToString(System.Globalization.CultureInfo.InvariantCulture)} Unit: {unitParams.Id} Trace: {new System.Diagnostics.StackTrace()}");
				newCapacity = 0;
			}

			Capacity = newCapacity;
		}

		/// <summary>
		/// Only logs a mismatch between Capacity and a recount of bonus-adjusted capacity over all
		/// groups; it never corrects Capacity.
		/// </summary>
		public void CapacityCheck()
		{
			decimal correctFleetCapacity = 0;
			foreach(var groupedUnit in _unitContainer.Units)
			{
				correctFleetCapacity += GetUnitCapacityWithBonus(groupedUnit.Params) * groupedUnit.Count;
			}

			if(correctFleetCapacity != Capacity)
			{
				SharedLogs.Instance.LogError($"Invalid fleet capacity: {Capacity.ToString(System.Globalization.CultureInfo.InvariantCulture)}, expected: {correctFleetCapacity.ToString(System.Globalization.CultureInfo.InvariantCulture)},{new System.Diagnostics.StackTrace()}");
			}
		}

		private decimal GetUnitCapacityWithBonus(UnitParams unitParams)
		{
			// The boost is applied to one unit's base capacity and floored before multiplying by
			// the count. Example: 150 boosted to 172.5 becomes 172, so three units give 516.
			return Math.Floor(BonusApplicator.ApplyBonusTo((decimal)unitParams.Capacity, BoostTypes.FleetResourceCapacity));
		}

		/// <summary>
		/// Capacity is reset and each category's power is withdrawn from the owner before the
		/// rebuild, so the owner ends with only the power under the new bonuses instead of counting
		/// it twice.
		/// </summary>
		private void RecalculateStats()
		{
			Capacity = 0;

			foreach (var fp in _fleetPower.UnitsPower)
				ChangeOwnerFleetPower(fp.Key, -fp.Value);
			_fleetPower.Clear();

			UpdateFleetStats();
		}

		private void ChangeOwnerFleetPower(UnitParams.CategoryType type, long newValue)
		{
            _powerOwner.ChangeFleetPower(type, newValue);
		}

		/// <summary>
		/// Succeeds when this fleet holds at least the requested count of every entry with a
		/// positive count; an id the fleet lacks gives Unit_Null, and entries with zero or negative
		/// counts are skipped.
		/// </summary>
		public VoidResult CanTakeFleet(List<UnitInfo> units)
		{
			if(units == null)
			    return ErrorCode.Unit_Null;
            // Rejects lists where no entry is non-null with a positive count. A null entry among
            // valid ones is rejected by the loop below.
            if(units.Count == 0 || !(units.Any(x => (x != null && x.Count > 0))))
                return  ErrorCode.Unit_Zero;
            foreach(var unit in units)
			{
				if(unit == null)
					return ErrorCode.Unit_Null;

				if(string.IsNullOrEmpty(unit.Id))
					return ErrorCode.Unit_NullOrEmptyId;

				if(unit.Count <= 0)
					//skip such units
					continue;

				var fleetUnit = _unitContainer.GetUnit(unit.Id);

				if(fleetUnit == null)
					return ErrorCode.Unit_Null;

				if(fleetUnit.Count < unit.Count)
					return ErrorCode.Unit_NotEnough;
			}

			return ErrorCode.None;
		}

		public List<UnitInfo> ConvertUnitFleetToUnitsInfo(UnitParams.CategoryType? exceptThisType = null)
		{
			var unitsInfo = new List<UnitInfo>(Units.Count);
			foreach(var unit in Units)
			{
				// With exceptThisType null this comparison is always false, so no units are left
				// out.
				if(unit.Params.Category == exceptThisType)
					continue;

				unitsInfo.Add(new UnitInfo {Id = unit.Params.Id, Count = unit.Count});
			}

			return unitsInfo;
		}

		/// <summary>
		/// A null list gives an empty list.
		/// </summary>
		public static List<UnitInfo> ConvertEntityInfoToUnitInfo(List<EntityInfo> entityInfos)
		{
			return entityInfos == null
				? new List<UnitInfo>()
				: entityInfos.Select(ei => new UnitInfo{ Id = ei.Id, Count = ei.Value }).ToList(entityInfos.Count);
		}

		public List<UnitInfo> ConvertUnitsToUnitsInfo()
		{
			return ConvertUnitsToUnitsInfo(Units);
		}
		
		/// <summary>
		/// Gives null, not an empty list, for a null or empty collection, so ToInfo of a fleet with
		/// no units has null Units.
		/// </summary>
		private static List<UnitInfo> ConvertUnitsToUnitsInfo(ICollection<Unit> units)
		{
			return units.IsNullOrEmpty() ? null : units.Select(FleetUnitExtensions.AsUnitInfo).ToList();
		}

		public List<EntityInfo> ConvertUnitsToEntityInfo()
		{
			return Units.Select(unit => new EntityInfo {Id = unit.Params.Id, Value = unit.Count}).ToList();
		}

		/// <summary>
		/// Keeps only the groups of the given category, in container order.
		/// </summary>
		public List<EntityInfo> ConvertUnitsToEntityInfo(UnitParams.CategoryType categoryType)
		{
			return Units.Where(unit => unit.Params.Category == categoryType)
			            .Select(unit => new EntityInfo {Id = unit.Params.Id, Value = unit.Count}).ToList();
		}
	}
}
