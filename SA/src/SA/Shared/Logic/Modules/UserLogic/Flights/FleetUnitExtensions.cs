/*
 * Converts between the two forms a fleet unit can take, and checks that units are valid.
 * Fleet.Unit carries resolved unit parameters, while UnitInfo carries only Id and Count. Each
 * conversion hands back the same object when it already has the target type, so the result may be
 * shared with the caller's input. Validation of a collection stops at the first failing unit and
 * returns that unit's failure.
 */
using SA.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public static class FleetUnitExtensions
    {
        public static Fleet.Unit AsFleetUnit(this IFleetUnit unit)
        {
            var fleetUnit = unit as Fleet.Unit;
            if (fleetUnit != null)
            {
                return fleetUnit;
            }
            
            // When the unit is not already a Fleet.Unit, its parameters are looked up by Id in the
            // GameParams singleton, so the Id must be known there.
            return new Fleet.Unit(GameParams.Instance.GetUnitParams(unit.Id), unit.Count);
        }

        public static UnitInfo AsUnitInfo(this IFleetUnit unit)
        {
            var unitInfo = unit as UnitInfo;
            if (unitInfo != null)
            {
                return unitInfo;
            }

            return new UnitInfo
            {
                Id = unit.Id,
                Count = unit.Count,
            };
        }

        /// <summary>
        /// A null Id fails with Fleet_UnitNull, and a negative count fails with the count as text;
        /// a count of zero is accepted. For example, Count -3 yields Fleet_UnitCountInvalid
        /// carrying "-3".
        /// </summary>
        public static VoidResult IsValid(this IFleetUnit unit)
        {
            if (unit.Id == null)
            {
                return ErrorCode.Fleet_UnitNull;
            }

            if (unit.Count < 0)
            {
                return VoidResult.CreateFailed(ErrorCode.Fleet_UnitCountInvalid, unit.Count.ToString());
            }

            return ErrorCode.None;
        }

        public static VoidResult AreValid(this System.Collections.Generic.List<UnitInfo> units)
        {
            // Reinterprets the list as a sequence of IFleetUnit so the general overload below does
            // the work.
            return units.SafeCast<IFleetUnit>().AreValid();
        }

        public static VoidResult AreValid(this System.Collections.Generic.IEnumerable<IFleetUnit> units)
        {
            // A null collection fails, but an empty one reaches the end and succeeds.
            if (units == null)
            {
                return ErrorCode.Fleet_UnitsNull;
            }

            // Lists are walked by index and other sequences by foreach, and both branches return
            // the same result.
            if (units is System.Collections.Generic.IList<IFleetUnit> list)
            {
                for (var i = 0; i < list.Count; i++)
                {
                    var unit = list[i];
                    var result = unit.IsValid();
                    if (result.Failure)
                    {
                        return result;
                    }
                }
            }
            else
            {
                foreach (var unit in units)
                {
                    var result = unit.IsValid();
                    if (result.Failure)
                    {
                        return result;
                    }
                }
            }

            return ErrorCode.None;
        }
    }
}
