/*
 * Keeps a user's warp repair workshop state: a queue of warp slots holding units from flights, a
 * dictionary of units waiting in maintenance, and a bounded history of slot contents pushed out of
 * the queue. The constructor rebuilds these from the saved UserInfo, and ToInfo writes them back.
 * Capacity and slot count come from the building given to SetBuilding; UpdateCapacity and
 * UpdateSlotsCount do nothing until a non-null building is set. Units enter maintenance either
 * directly through AddUnitsToMaintenance or from a slot through UseSlot. Both paths go through
 * MoveToMaintenance, which fills free capacity with the largest units first and logs the rest as
 * lost. Changes are reported to LocalMapWarnings and the fleet movement logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.TWC
{
	public class WarpModule : BaseUserModule
	{
		/// <summary>
		/// Upper bound on HistoryEvents. AddToSlot drops the oldest entries from the front once the
		/// list grows past this.
		/// </summary>
		private const int MaxHistoryLength = 6;

		private readonly IFleetMovementLogger _fleetMovementLogger;
		/// <summary>
		/// Set by SetBuilding. While it is null, UpdateCapacity and UpdateSlotsCount return without
		/// changes, so Capacity keeps its last value, which starts at 0.
		/// </summary>
		private Building _warpBuilding;
		/// <summary>
		/// Owner identity for units in maintenance, holding only the user id. It is the destination
		/// owner when units are logged into maintenance and the owner of partial-warp losses; its
		/// UserId also builds the per-flight slot owners.
		/// </summary>
		private readonly RepairUnitOwner _unitOwner;

		public WarpModule(User user, UserInfo info, IFleetMovementLogger fleetMovementLogger)
			: base(user, info)
		{
			if (fleetMovementLogger == null)
				throw new ArgumentNullException("fleetMovementLogger");

			_fleetMovementLogger = fleetMovementLogger;
			Slots = new List<WarpSlot>();
			// Keyed by unit id, so each unit type has one entry whose Count accumulates.
			UnitsToRepair = new Dictionary<string, UnitInfo>();
			HistoryEvents = new List<WarpSlotHistoryEvent>();
			var units = info.TwcModule.UnitsInfo;
			var slots = info.TwcModule.Slots;
			var events = info.TwcModule.HistoryEvents;
			_unitOwner = new RepairUnitOwner
			             {
				             UserId = user.Id
			             };

			// Dictionary.Add throws if the saved data lists the same unit id twice.
			if (null != units)
				foreach (UnitInfo unit in units)
					UnitsToRepair.Add(unit.Id, unit);

			if (null != slots)
				foreach (WarpSlotInfo slot in slots)
					switch (slot.Type)
					{
						// Slot types other than Common and Premium are skipped and are not
						// restored.
						case WarpSlotType.Common:
							Slots.Add(new WarpSlot(slot));
							break;
						case WarpSlotType.Premium:
							Slots.Add(new PremiumWarpSlot(_user, slot));
							break;
					}

			if (null != events)
				foreach (WarpSlotHistoryEventInfo e in events)
					HistoryEvents.Add(new WarpSlotHistoryEvent(e));

			// One delegate is subscribed to both events, so Capacity is recomputed whether a
			// WarpCapacity bonus is gained or lost.
			var onBonusChangedAction = new Action<BoostTypes>(OnBonusChanged);
			user.Bonuses.OnBonusAdded += onBonusChangedAction;
			user.Bonuses.OnBonusRemoved += onBonusChangedAction;
		}

		public List<WarpSlot> Slots { get; private set; }

		public Dictionary<string, UnitInfo> UnitsToRepair { get; private set; }
		public List<WarpSlotHistoryEvent> HistoryEvents { get; private set; }

		/// <summary>
		/// Total repair space measured in unit-size points (UnitParams.Units). ToInfo does not
		/// write it; it is recomputed by UpdateCapacity.
		/// </summary>
		public long Capacity { get; private set; }

		public override void ToInfo(UserInfo info)
		{
			// Each collection is written only when it is non-empty, so an empty collection leaves
			// whatever info already held for it.
			if (UnitsToRepair.Count > 0)
				info.TwcModule.UnitsInfo = UnitsToRepair.Values.ToList();

			if (Slots.Count != 0)
			{
				info.TwcModule.Slots = new List<WarpSlotInfo>();
				foreach (WarpSlot slot in Slots)
					info.TwcModule.Slots.Add(slot.ToInfo());
			}

			if (HistoryEvents.Count != 0)
			{
				info.TwcModule.HistoryEvents = new List<WarpSlotHistoryEventInfo>();
				foreach (WarpSlotHistoryEvent historyEvent in HistoryEvents)
					info.TwcModule.HistoryEvents.Add(historyEvent.ToInfo());
			}
		}

		public void SetBuilding(Building building)
		{
			_warpBuilding = building;
		}

		public void UpdateCapacity()
		{
			if (_warpBuilding == null) return;
			long previousCapacity = Capacity;
			// The building's base value is taken first and the user's WarpCapacity bonus is
			// applied on top. The notification receives both the old and the new value.
			var newCapacity = _warpBuilding.Params.GetBuildingBoostValue<long>(BoostTypes.TwcRepairCapacity);
			newCapacity = _user.Bonuses.ApplyBonusTo(newCapacity, BoostTypes.WarpCapacity, string.Empty);
			Capacity = newCapacity;
			_user.Context.LocalMapWarnings.OnTWCRepairWorkshopTotalSpaceChanged(_user, previousCapacity, newCapacity);
		}

		private void OnBonusChanged(BoostTypes type)
		{
			switch (type)
			{
				case BoostTypes.WarpCapacity:
					UpdateCapacity();
					break;
			}
		}

		/// <summary>
		/// Only adds slots. Missing common slots are inserted at the front, then existing contents
		/// are repacked into the first slots in their old order. Example: common slots [A, B] with
		/// a target of 3 become [new, A, B] after the insert, then get contents [A, B, empty], and
		/// an empty premium slot is appended if none exists.
		/// </summary>
		public void UpdateSlotsCount()
		{
			if (_warpBuilding == null)
				return;

			int	slotsAmount = _warpBuilding.Params.GetBuildingBoostValue<int>(BoostTypes.TwcSlotCount);
			// The snapshot is taken before the inserts, so contents keep their queue order even
			// though the new slots push the old slot objects back.
			WarpSlotContents[] slotsContents = Slots.Where(q => q.Contents != null).Select(q => q.Contents).ToArray();
			while (GetSlotsCount(WarpSlotType.Common) < slotsAmount)
			{
				Slots.Insert(0, new WarpSlot());
			}

			for (int i = 0, count = Slots.Count - 1; i <= count; i++)
			{
				// Contents move between slot objects, so a slot object can end up holding contents
				// that came from a different slot.
				Slots[i].Contents = i < slotsContents.Length ? slotsContents[i] : new WarpSlotContents();
			}

			if (GetSlotsCount(WarpSlotType.Premium) == 0)
				Slots.Add(new PremiumWarpSlot(_user)
				          {
					          Contents = new WarpSlotContents()
				          });

			_user.Context.LocalMapWarnings.OnTWCSlotsAmountChanged(_user, Slots);
		}

		public bool HasNewHistoryEvents(DateTime time)
		{
			// True when at least one event's Time is earlier than the given time. An empty history
			// gives false.
			return HistoryEvents.Any(x => x.Time < time);
		}

		public bool HasUnits(List<UnitInfo> units)
		{
			// Each requested unit must be present with at least the requested count. An empty list
			// returns true.
			foreach (UnitInfo unit in units)
			{
				UnitInfo sUnit;
				if (!UnitsToRepair.TryGetValue(unit.Id, out sUnit) || unit.Count > sUnit.Count)
					return false;
			}

			return true;
		}

		public int? GetLastEventFlightId()
		{
			WarpSlotHistoryEvent lastEvent = HistoryEvents.LastOrDefault();

			// Null when the history is empty; otherwise the ConflictingFlightId of the newest
			// event.
			return null != lastEvent ? lastEvent.ConflictingFlightId : null;
		}

		/// <summary>
		/// Removes events from the oldest up to and including the first one whose
		/// ConflictingFlightId equals lastFlightId. If none matches, every event is removed.
		/// Example: ids [5, 7, 9] with lastFlightId 7 removes 5 and 7 and keeps 9.
		/// </summary>
		public ErrorCode ClearWarpsHistory(int lastFlightId)
		{
			List<WarpSlotHistoryEvent> eventsToRemove = null;
			foreach (WarpSlotHistoryEvent e in HistoryEvents)
			{
				if (null == eventsToRemove)
					eventsToRemove = new List<WarpSlotHistoryEvent>();

				eventsToRemove.Add(e);
				if (e.ConflictingFlightId == lastFlightId)
					break;
			}

			// Removal happens after the loop because removing from HistoryEvents while enumerating
			// it would throw.
			if (null != eventsToRemove)
				foreach (WarpSlotHistoryEvent e in eventsToRemove)
					HistoryEvents.Remove(e);

			return ErrorCode.None;
		}

		private DataResult<WarpSlot> GetPremiumSlotWithState(WarpSlotState state)
		{
			WarpSlot premiumSlot = Slots.FirstOrDefault(x => x.Type == WarpSlotType.Premium && x.State == state);
			// Relies on DataResult's implicit conversions from either an error code or a slot. The
			// first premium slot in the requested state is chosen.
			return premiumSlot == null ? ErrorCode.TWC_PremiumSlotNotAvailable : premiumSlot;
		}

		/// <summary>
		/// Does not change the slot state itself. It finds a premium slot that is currently Locked
		/// and sends the unlock notification for it, or returns TWC_PremiumSlotNotAvailable if
		/// there is none.
		/// </summary>
		public ErrorCode PremiumSlotUnlocked()
		{
			DataResult<WarpSlot> res = GetPremiumSlotWithState(WarpSlotState.Locked);
			if (res.ErrorCode != ErrorCode.None)
				return res.ErrorCode;

			WarpSlot slot = res.Data;
			_user.Context.LocalMapWarnings.OnTWCSlotUnlocked(_user, slot);
			return ErrorCode.None;
		}

		public ErrorCode PremiumSlotLocked()
		{
			DataResult<WarpSlot> res = GetPremiumSlotWithState(WarpSlotState.Unlocked);
			if (res.ErrorCode != ErrorCode.None)
				return res.ErrorCode;

			WarpSlot slot = res.Data;
			_user.Context.LocalMapWarnings.OnTWCSlotLocked(_user, slot);
			return ErrorCode.None;
		}

		private int GetSlotsCount(WarpSlotType type)
		{
			return Slots.Count(x => x.Type == type);
		}

		/// <summary>
		/// Pushes the units into the first slot with a given FlightID,
		/// shifting the contents of the other slots down the queue
		/// </summary>
		/// <param name="units">List of units to put into the slot</param>
		/// <param name="flightId">Flight ID for the repair slot</param>
		public void AddUnitsToSlot(List<UnitInfo> units, int flightId, IUnitOwner owner = null)
		{
			if (units.IsNullOrEmpty())
				return;

			AddToSlot(units, flightId, owner);
		}

		/// <summary>
		/// Moves as many units from the list as it can into available repair capacity.
		/// If any units left, they are added to the destruction list
		/// </summary>
		/// <param name="units">List of units to try to move</param>
		public void AddUnitsToMaintenance(List<UnitInfo> units, IUnitOwner unitOwner = null)
		{
			if (units.IsNullOrEmpty())
				return;

			// Units that did not fit are already logged as lost inside MoveToMaintenance. The
			// notification below is sent only for units that were actually moved.
			DataResult<MoveToMaintenanceResult> result = MoveToMaintenance(units, unitOwner);

			if (result.Data.UnitsMoved.IsNullOrEmpty())
				return;

			_user.Context.LocalMapWarnings.OnTWCRepairWorkshopUnitsAdded(_user, result.Data.UnitsMoved);
		}

		/// <summary>
		/// Shifts the whole Slots list, premium slots included, by one. Slot 0 takes the new
		/// contents and each later slot takes its predecessor's contents. Example: [A, B, C] plus N
		/// becomes [N, A, B], C is pushed out, and conflictingFlightId ends as B's FlightId. With a
		/// single slot, the old contents are pushed out and conflictingFlightId stays 0.
		/// </summary>
		private void AddToSlot(IEnumerable<UnitInfo> units, int flightId, IUnitOwner owner=null)
		{
			WarpSlotContents contents = null;
			int conflictingFlightId = 0;
			var unitList = units.ToList();
			for (int i = 0; i < Slots.Count; i++)
			{
				WarpSlot slot = Slots[i];
				if (i == 0)
				{
					contents = slot.Contents;
					slot.Contents = new WarpSlotContents {Units = unitList, FlightId = flightId};
					// The new units are logged as added to a slot owner identified by this flight
					// id.
					_fleetMovementLogger.Log(new WarpSlotUnitOwner { UserId = _unitOwner.UserId, FlightId = flightId}, new FleetMoveInfo(UnitMoveOperation.Add, unitList.SafeCast<IFleetUnit>(), owner));
				}
				else
				{
					WarpSlotContents newContents = slot.Contents;
					conflictingFlightId = contents == null ? 0 : contents.FlightId;
					slot.Contents = contents;
					contents = newContents;
				}
			}

			// Pushed-out contents matter only if they were filled. Unused units are destroyed, but
			// a history event is added either way.
			if (contents != null && contents.IsFilled)
			{
				// Nowhere to slot these ones but not sent off, need to destroy
				if (!contents.IsUsed)
					LogUnitLoss(contents.Units, new WarpSlotUnitOwner { UserId = _user.Id, FlightId = contents.FlightId }, WarpSlotUnitDestructionReason.OutOfSlots);

				HistoryEvents.Add(new WarpSlotHistoryEvent
				{
					Contents = contents,
					Time = SharedTime.Instance.Now,
					Type = WarpSlotHistoryEventType.Replaced,
					ConflictingFlightId = conflictingFlightId
				});

				while (HistoryEvents.Count > MaxHistoryLength)
					HistoryEvents.RemoveAt(0);
			}

			_user.Context.LocalMapWarnings.OnTWCSlotQueueChanged(_user, Slots);
		}

		public WarpSlot GetSlotByFlightId(int flightId)
		{
			return Slots.FirstOrDefault(x => x.Contents.FlightId == flightId);
		}

		/// <summary>
		/// Checks run in a fixed order, so the first failing one decides the error code. After the
		/// slot checks, capacity and resources are checked against the slot's units.
		/// </summary>
		public ErrorCode CanUseSlot(int flightId)
		{
			var slot = GetSlotByFlightId(flightId);
			if (null == slot)
				return ErrorCode.TWC_NoSlotAssociatedWithFlight;

			if (slot.Contents.IsUsed)
				return ErrorCode.TWC_SlotAlreadyUsed;

			if (!slot.Contents.IsFilled)
				return ErrorCode.TWC_SlotIsEmpty;

			if (slot.State == WarpSlotState.Locked)
				return ErrorCode.TWC_PremiumSlotNotAvailable;

			return CanMoveToMaintenance(slot.Contents.Units);
		}

		public VoidResult UseSlot(WarpSlot slot)
		{
			if (null == slot)
				return ErrorCode.TWC_NoSlotAssociatedWithFlight;

			if (slot.Contents.IsUsed)
				return ErrorCode.TWC_SlotAlreadyUsed;

			if (!slot.Contents.IsFilled)
				return ErrorCode.TWC_SlotIsEmpty;

			// The slot (user id plus flight id) is passed as the source owner, so the log shows
			// the units moving from that slot into maintenance.
			DataResult<MoveToMaintenanceResult> res = MoveToMaintenance(slot.Contents.Units, new WarpSlotUnitOwner { UserId = _unitOwner.UserId, FlightId = slot.Contents.FlightId});
			if (res.Failure)
				return res;

			if (res.Data.UnitsMoved.IsNullOrEmpty())
				return ErrorCode.TWC_NoUnitMoved;

			// Stores the units that actually moved. Any units that did not fit were logged as
			// PartialWarp losses.
			slot.Contents.UnitsMoved = res.Data.UnitsMoved;

			_user.Context.LocalMapWarnings.OnTWCSlotUnitsMoved(_user, slot);

			return ErrorCode.None;
		}

		public VoidResult UseSlot(int flightId)
		{
			WarpSlot slot = GetSlotByFlightId(flightId);
			return UseSlot(slot);
		}

		/// <summary>
		/// Subtracts counts and drops an entry at zero or below. Unknown ids are ignored. Example:
		/// 10 minus 4 leaves 6, while 10 minus 12 removes the entry.
		/// </summary>
		public void RemoveFromMaintenance(IEnumerable<UnitInfo> units)
		{
			if (null == units)
				return;

			foreach (UnitInfo unit in units)
			{
				if (!UnitsToRepair.ContainsKey(unit.Id))
					continue;

				UnitsToRepair[unit.Id].Count -= unit.Count;

				if (UnitsToRepair[unit.Id].Count <= 0)
					UnitsToRepair.Remove(unit.Id);
			}
		}

		/// <summary>
		/// Checks most likely error causes, in order:
		/// - No capacity left in TWC building at all
		/// - Player is out of resources to move the units into TWC
		/// - The units that CAN be moved into any available TWC capacity evaluate to 0, which will fail this step
		/// - Success state
		/// </summary>
		public ErrorCode CanMoveToMaintenance(List<UnitInfo> units)
		{
			// A non-positive value means the shop is full, possibly over-full, before the cost is
			// even computed.
			long availableCapacity = GetAvailableRepairShopCapacity();
			if (availableCapacity <= 0)
				return ErrorCode.TWC_NotEnoughCapacity;
			Resources maintenanceCost = _user.Planets.Planet.RepairShopBuilding.GetMoveToRepairShopAMCost(units);
			if (_user.Planets.Planet.Resources.IsLess(maintenanceCost, true))
				return ErrorCode.TWC_NotEnoughResources;

			// Even with free capacity, this can be empty when every unit is larger than the space
			// left or is a defense unit.
			List<UnitInfo> eligibleUnits = GetUnitsAvailableForWorkshop(units, availableCapacity);
			if (eligibleUnits.IsNullOrEmpty())
				return ErrorCode.TWC_NotEnoughCapacity;

			return ErrorCode.None;
		}

		/// <summary>
		/// Pair of lists split by the greedy fill: units that fit, and the remainder that did not.
		/// </summary>
		public struct MoveToMaintenanceResult
		{
			public MoveToMaintenanceResult(List<UnitInfo> unitsLost, List<UnitInfo> unitsMoved)
				: this()
			{
				UnitsLost = unitsLost;
				UnitsMoved = unitsMoved;
			}

			public List<UnitInfo> UnitsLost { get; private set; }
			public List<UnitInfo> UnitsMoved { get; private set; }
		}

		/// <summary>
		/// Greedy fill starting with the largest unit size. For each type, max = min(count,
		/// floor(capacity / size)) and the rest is lost. Example: capacity 100, three units of size
		/// 40 and five of size 10. That moves 2 and loses 1 of the first type, leaving 20, then
		/// moves 2 and loses 3 of the second. Defense units are neither moved nor lost.
		/// </summary>
		private DataResult<MoveToMaintenanceResult> MoveToMaintenance(IEnumerable<UnitInfo> units, IUnitOwner unitOwner)
		{
			GameParams gameParams = GameParams.Instance;

			long availableCapacity = GetAvailableRepairShopCapacity();
			if (availableCapacity <= 0)
				return ErrorCode.TWC_NotEnoughCapacity;

			List<UnitInfo> unitsMoved = new List<UnitInfo>();
			List<UnitInfo> unitsLost = new List<UnitInfo>();

			// Sorting by size lets large units claim capacity before small ones fill the gaps.
			IOrderedEnumerable<UnitInfo> q = units.OrderByDescending(u => gameParams.GetUnitParams(u.Id).Units);

			foreach (UnitInfo unit in q)
			{
				UnitParams param = gameParams.GetUnitParams(unit.Id);
				if (param.Category == UnitParams.CategoryType.Defense)
					continue;

				long uCapacity = param.Units;
				int max = Math.Min(unit.Count, (int)Math.Floor((double)availableCapacity / uCapacity));
				int remainder = Math.Max(unit.Count - max, 0);
				if (remainder > 0)
					unitsLost.Add(new UnitInfo {Id = unit.Id, Count = remainder});

				if (max <= 0)
					continue;

				unitsMoved.Add(new UnitInfo {Id = unit.Id, Count = max});

				UnitInfo rUnit;
				if (!UnitsToRepair.TryGetValue(unit.Id, out rUnit))
				{
					rUnit = new UnitInfo {Id = unit.Id};
					UnitsToRepair.Add(unit.Id, rUnit);
				}

				rUnit.Count += max;
				availableCapacity -= max * uCapacity;
			}

			// LogUnitLoss ignores an empty list, so no destruction entry is written when
			// everything fit.
			LogUnitLoss(unitsLost, _unitOwner, WarpSlotUnitDestructionReason.PartialWarp);

			if (unitsMoved.Any())
				_fleetMovementLogger.Log(_unitOwner, new FleetMoveInfo(UnitMoveOperation.Add, unitsMoved.SafeCast<IFleetUnit>(), unitOwner));

			return new MoveToMaintenanceResult(unitsLost, unitsMoved);
		}

		/// <summary>
		/// Same greedy fill as MoveToMaintenance, but it does not touch UnitsToRepair or log
		/// anything, so it only computes the split.
		/// </summary>
		public static MoveToMaintenanceResult CalculateEligibleForRepair(IEnumerable<IFleetUnit> units, long availableRepairCapacity)
		{
			List<UnitInfo> unitsToRepair = new List<UnitInfo>();
			List<UnitInfo> unitsToLose = new List<UnitInfo>();
			var sortedUnits = units.OrderByDescending(u => GameParams.Instance.GetUnitParams(u.Id).Units);

			foreach (IFleetUnit unit in sortedUnits)
			{
				UnitParams param = GameParams.Instance.GetUnitParams(unit.Id);
				if (param.Category == UnitParams.CategoryType.Defense)
					continue;

				long uCapacity = param.Units;
				int max = Math.Min(unit.Count, (int)Math.Floor((double)availableRepairCapacity / uCapacity));
				int remainder = Math.Max(unit.Count - max, 0);
				if (remainder > 0)
					unitsToLose.Add(new UnitInfo {Id = unit.Id, Count = remainder});

				if (max <= 0) continue;

				unitsToRepair.Add(new UnitInfo {Id = unit.Id, Count = max});
				availableRepairCapacity -= max * uCapacity;
			}

			return new MoveToMaintenanceResult(unitsToLose, unitsToRepair);
		}

		/// <summary>
		/// Free space is Capacity minus the size-weighted units in maintenance and in the planet's
		/// UnitRepairs, and it can be negative. Example: Capacity 500, three units of size 50 (150)
		/// and 100 under repair leave 250.
		/// </summary>
		public long GetAvailableRepairShopCapacity()
		{
			GameParams gameParams = GameParams.Instance;
			long warpCapacity = UnitsToRepair.Sum(u =>
			                                      u.Value.Count *
			                                      gameParams.GetUnitParams(u.Value.Id).Units);
			long repairCapacity = 0;
			foreach (UnitRepair repair in _user.Planets.Planet.UnitRepairs)
				repairCapacity += repair.UnitsToRepair.Sum(u => u.Count * gameParams.GetUnitParams(u.Id).Units);

			return Capacity - (warpCapacity + repairCapacity);
		}

		/// <summary>
		/// Same greedy fill without a loss list. A null or empty input gives an empty list.
		/// </summary>
		public static List<UnitInfo> GetUnitsAvailableForWorkshop(List<UnitInfo> units, long availableCapacity)
		{
			if (units.IsNullOrEmpty())
				return new List<UnitInfo>();

			GameParams gameParams = GameParams.Instance;
			List<UnitInfo> unitsToMove = new List<UnitInfo>();
			IOrderedEnumerable<UnitInfo> q = units.OrderByDescending(u => gameParams.GetUnitParams(u.Id).Units);

			foreach (UnitInfo unit in q)
			{
				UnitParams param = gameParams.GetUnitParams(unit.Id);
				if (param.Category == UnitParams.CategoryType.Defense)
					continue;

				long uCapacity = param.Units;
				int max = Math.Min(unit.Count, (int) Math.Floor(availableCapacity/(double) uCapacity));
				if (max <= 0)
					continue;

				unitsToMove.Add(new UnitInfo {Id = param.Id, Count = max});

				availableCapacity -= max * uCapacity;
			}

			return unitsToMove;
		}

		/// <summary>
		/// Skips logging when there is no owner or no units. Otherwise the units are logged as
		/// destroyed into a warp-destruction owner carrying the reason.
		/// </summary>
		private void LogUnitLoss(List<UnitInfo> units, IUnitOwner owner, WarpSlotUnitDestructionReason reason)
		{
			if (owner != null && units.IsNotNullOrEmpty())
				_fleetMovementLogger.Log(owner, new FleetMoveInfo(UnitMoveOperation.Destroyed, units.SafeCast<IFleetUnit>(), new WarpDestructionUnitOwner { Reason = reason }));
		}
	}
}
