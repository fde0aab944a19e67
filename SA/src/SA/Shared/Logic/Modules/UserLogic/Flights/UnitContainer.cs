/*
 * Keeps unit stacks and changes their counts with a check-then-apply scheme. The public add,
 * remove and delta methods turn their input into Fleet.Unit values. Each private path then makes a
 * validation pass that changes nothing, followed by the same pass for real. Applying a change
 * replaces the unit's entry with a new one holding the new count, so the change path leaves one
 * entry per unit id. When a fleet was given, the fleet's stats are updated and its capacity is
 * checked. Moves are logged to the user's fleet movement logger only when both the container owner
 * and the caller's owner are set.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using Commands.Results;
	using FleetMovementLogging;
	using FleetMovementLogging.Abstract;
	using Parameters.GameParameters;
	using SA.Common;
	using SA.Shared.Logic.Storable.UserLogic;
	using UnitParams = Parameters.GameParameters.UnitParams;

	public class UnitContainer
	{
		/// <summary>
		/// Null when the list constructor is used or no owner is passed; in that case no moves are
		/// logged.
		/// </summary>
		private readonly IUnitOwner _owner;
		/// <summary>
		/// Null with the list constructor, so no fleet stats are updated then.
		/// </summary>
		private readonly Fleet _fleet;
		private readonly List<Fleet.Unit> _units;
		private readonly ReadOnlyCollection<Fleet.Unit> _unitsReadOnly;

		public UnitContainer(Fleet fleet, IUnitOwner owner = null)
		{
			if(fleet == null)
			{
				throw new ArgumentNullException("fleet");
			}

			_owner = owner;
			_fleet = fleet;
			_units = new List<Fleet.Unit>();
			// Wraps the same list, so Units shows later changes without rebuilding.
			_unitsReadOnly = new ReadOnlyCollection<Fleet.Unit>(_units);
		}

		public UnitContainer(List<Fleet.Unit> units)
		{
			// Adopts the caller's list by reference, so changes made here change that list too.
			_units = units;
			_unitsReadOnly = new ReadOnlyCollection<Fleet.Unit>(_units);
		}

		public ReadOnlyCollection<Fleet.Unit> Units { get { return _unitsReadOnly; } }

		public IUnitOwner Owner { get { return _owner; } }

		public VoidResult AddUnits(IEnumerable<IFleetUnit> units, IUnitOwner owner = null)
		{
			if(units == null)
			{
				// Null input is reported as a failed result rather than thrown.
				return ErrorCode.Fleet_UnitCountInvalid;
			}

			// The input is materialised into a list so it can be counted, grouped and enumerated
			// more than once.
			var fleetUnits = units.Select(FleetUnitExtensions.AsFleetUnit).ToList();
			return AddUnits(fleetUnits, owner);
		}

		public VoidResult AddUnits(ICollection<Fleet.Unit> units, IUnitOwner owner = null)
		{
			return ModifyUnitAmount(owner, units, UnitMoveOperation.Add);
		}

		public VoidResult RemoveUnits(IEnumerable<IFleetUnit> units, IUnitOwner owner = null)
		{
			if(units == null)
			{
				return ErrorCode.Fleet_UnitCountInvalid;
			}

			var fleetUnits = units.Select(FleetUnitExtensions.AsFleetUnit).ToList();
			return RemoveUnits(fleetUnits, owner);
		}

		public VoidResult RemoveUnits(ICollection<Fleet.Unit> units, IUnitOwner owner = null)
		{
			return ModifyUnitAmount(owner, units, UnitMoveOperation.Remove);
		}

		public VoidResult ModifyUnitAmount(UnitParams unitParams, int deltaCount, IUnitOwner owner = null)
		{
			var operation = deltaCount < 0 ? UnitMoveOperation.Remove : UnitMoveOperation.Add;
			// The sign picks the operation and the magnitude is the count: a delta of -3 removes 3
			// units, and 0 is an add of zero, which succeeds and changes nothing. Math.Abs throws
			// OverflowException for int.MinValue.
			return ModifyUnitAmount(owner, new Fleet.Unit(unitParams, Math.Abs(deltaCount)), operation);
		}

		private VoidResult ModifyUnitAmount(IUnitOwner owner, ICollection<Fleet.Unit> units, UnitMoveOperation operation)
		{
			// Validating the whole batch first means a failing unit normally leaves the container
			// untouched.
			var moveCheck = ModifyUnitAmount(owner, units, operation, validateOnly: true);
			if(moveCheck.Failure)
			{
				return moveCheck;
			}

			// Per-unit validation compares each entry with the current count on its own, so
			// entries with the same id are summed here. Example: holding 5 of X, removing 3 and
			// then 3 passes each entry check, but the sum is 6 > 5, so it fails. A missing unit
			// counts as 0.
			if(operation == UnitMoveOperation.Remove
			   && units.GroupBy(u => u.Id).Any(g => (GetUnit(g.Key)?.Count ?? 0) < g.Sum(u => u.Count)))
			{
				return ErrorCode.Fleet_UnitCountInvalid;
			}

			var result = ModifyUnitAmount(owner, units, operation, validateOnly: false);
			if(result.Failure)
			{
				// The apply loop stops at the first failure after earlier units were already
				// applied, so a failure here throws rather than returning a partial result.
				throw new Exception("Failed to modify unit amount: " + result);
			}

			return ErrorCode.None;
		}

		private VoidResult ModifyUnitAmount(IUnitOwner owner, Fleet.Unit unit, UnitMoveOperation operation)
		{
			// A single unit has no duplicates, so it needs no grouped sum check.
			var moveCheck = ModifyUnitAmount(owner, unit, operation, validateOnly: true, isBatchModification: false);
			if(moveCheck.Failure)
			{
				return moveCheck;
			}

			var result = ModifyUnitAmount(owner, unit, operation, validateOnly: false, isBatchModification: false);
			if(result.Failure)
			{
				throw new Exception("Failed to modify unit amount: " + result);
			}

			return ErrorCode.None;
		}

		private VoidResult ModifyUnitAmount(IUnitOwner owner, ICollection<Fleet.Unit> units, UnitMoveOperation operation, bool validateOnly)
		{
			// An empty batch is a failure, while a single unit with count 0 succeeds.
			if(!units.Any())
			{
				return ErrorCode.Fleet_UnitCountInvalid;
			}

			foreach(var unit in units)
			{
				var result = ModifyUnitAmount(owner, unit, operation, validateOnly: validateOnly, isBatchModification: true);
				if(result.Failure)
				{
					return result;
				}
			}

			// The whole batch is logged once, under the container's owner, with the caller's owner
			// recorded in the move.
			if(!validateOnly && Owner != null && owner != null)
			{
				User.FleetMovementLogger.Log(Owner, new FleetMoveInfo(operation, units.SafeCast<IFleetUnit>(), owner));
			}

			return ErrorCode.None;
		}

		private VoidResult ModifyUnitAmount(IUnitOwner owner, Fleet.Unit unit, UnitMoveOperation operation, bool validateOnly,
		                                    bool isBatchModification)
		{
			// Counts must be non-negative, because the direction comes from the operation; the bad
			// count is attached to the failure.
			if(unit.Count < 0)
			{
				return VoidResult.CreateFailed(ErrorCode.Fleet_UnitCountInvalid, unit.Count.ToString());
			}

			if(unit.Count == 0)
			{
				// A zero count succeeds at once, with no change and no log entry.
				return ErrorCode.None;
			}

			int delta;
			switch(operation)
			{
			case UnitMoveOperation.Add:
				delta = unit.Count;
				break;
			case UnitMoveOperation.Remove:
				delta = -unit.Count;
				break;
			default:
				throw new ArgumentOutOfRangeException("operation", operation, null);
			}

			// The delta is signed: removing 4 units passes -4.
			var result = ModifyUnitAmountFinal(unit.Params, delta, validateOnly);

			if(result.Failure)
			{
				return result;
			}

			// Units inside a batch are not logged here, because the batch caller logs them
			// together.
			if(!validateOnly && !isBatchModification && Owner != null && owner != null)
			{
				User.FleetMovementLogger.Log(Owner, new FleetMoveInfo(operation, unit.Yield().Cast<IFleetUnit>(), owner));
			}

			return ErrorCode.None;
		}

		/// <summary>
		/// Virtual, so a subclass can change how a signed delta is applied; validateOnly must leave
		/// state unchanged.
		/// </summary>
		protected virtual VoidResult ModifyUnitAmountFinal(UnitParams unitParams, int deltaCount, bool validateOnly)
		{
			if(unitParams == null)
			{
				return ErrorCode.Fleet_UnitNull;
			}
			

			var unit = GetUnit(unitParams.Id);
			var countBefore = unit == null ? 0 : unit.Count;
			// Example: holding 2 with a delta of -3 gives -1 and fails. An unknown id starts from
			// 0, so removing any positive amount of it fails.
			if(countBefore + deltaCount < 0)
			{
				return ErrorCode.Fleet_UnitCountInvalid;
			}

			if(!validateOnly)
			{
				var countAfter = countBefore + deltaCount;
				if(unit != null)
				{
					// The entry is replaced rather than changed in place, so an updated unit moves
					// to the end of the list. A result of 0 drops the entry entirely.
					_units.Remove(unit);
				}

				if(countAfter > 0)
				{
					_units.Add(new Fleet.Unit(unitParams, countAfter));
				}
				if(_fleet != null)
				{
					// The fleet receives the signed delta, not the new total, and then runs its
					// capacity check.
					_fleet.UpdateFleetStats(unitParams, deltaCount);
					_fleet.CapacityCheck();
				}
			}

			return ErrorCode.None;
		}

		public virtual void Clear()
		{
			// Only empties the list: fleet stats are not adjusted and nothing is logged.
			_units.Clear();
		}

		public Fleet.Unit GetUnit(string id)
		{
			// Returns the first unit whose params id matches, or null.
			return Units.FirstOrDefault(unit => unit.Params.Id == id);
		}

		private bool Exists(string unitId)
		{
			return Units.Any(u => u.Params.Id == unitId);
		}

		/// <summary>
		/// Returns the first unit with the given specialization, or null.
		/// </summary>
		private Fleet.Unit GetUnit(UnitParams.SpecializationType type)
		{
			return Units.FirstOrDefault(unit => unit.Params.Specialization == type);
		}

		public List<UnitInfo> ConvertUnitsToUnitInfos()
		{
			var unitInfos = new List<UnitInfo>(Units.Count);
			// Builds a snapshot of ids and counts in list order; later changes to the container do
			// not affect it.
			unitInfos.AddRange(Units.Select(unit => new UnitInfo {Id = unit.Params.Id, Count = unit.Count}));
			return unitInfos;
		}
	}
}
