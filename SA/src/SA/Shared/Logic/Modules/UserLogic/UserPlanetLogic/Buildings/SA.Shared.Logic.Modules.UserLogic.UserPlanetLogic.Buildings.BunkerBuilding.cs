/*
 * Manages a bunker: a dedicated fleet on the planet whose total volume, Params.Units times Count
 * summed over units, is capped by the planet's ProtectedFleet. Units move between the planet fleet
 * and the bunker fleet through UpdateBunker. It validates first, then moves the units with
 * Fleet.AddFleet in the needed direction and raises user and local-map warnings. FixState detects
 * a bunker holding more than the cap and recalls everything. Validation has a list form, used on
 * every move and checked against GameParams, and a Fleet form that checks the units against the
 * planet fleet.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Bonuses;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Planet;
using SA.Common;

namespace SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings
{
    public sealed class BunkerBuilding
    {
        private readonly Fleet      _fleet;
        private readonly UserPlanet _planet;

        private User User => _planet.User;

        public BunkerBuilding(UserPlanet planet)
        {
            _planet = planet;
            // The bunker fleet is tagged with a BunkerUnitOwner carrying the user id and planet
            // id, so its units can be told apart from the planet fleet's.
            _fleet  = new Fleet(
                planet.User.Bonuses,
                planet.User,
                new BunkerUnitOwner { UserId = planet.UserId, PlanetId = planet.Id });
        }

        public BunkerBuilding([NotNull] FleetInfo fleet, UserPlanet planet)
        {
            _planet = planet;
            // Restores the saved FleetInfo with the same owner tagging as a new bunker.
            _fleet  = new Fleet(fleet, planet.User.Bonuses, planet.User, new BunkerUnitOwner{UserId = planet.UserId, PlanetId = planet.Id});
        }

        /// <summary>
        /// Флот в бункере.
        /// </summary>
        public Fleet Fleet => _fleet;

        /// <summary>
        /// Количество доступного места в бункере.
        /// </summary>
        public long AvailableSpace => _planet.ProtectedFleet - Fleet.Units.Sum(u => u.Params.Units * u.Count);

        /// <summary>
        /// Метод используется для добавления единиц в бункер напрямую. Т.к бункер фактически есть особое здание на планете,
        /// с выделенным флотом для него, в том числе в этом классе реализовано добавление\удаление юнити в бункер.
        /// </summary>
        public VoidResult UpdateFromPlanet(bool add, [NotNull] IEnumerable<IFleetUnit> units)
        {
            // Add moves units from the planet fleet into the bunker, and recall moves them back to
            // the planet fleet.
            if (add)
            {
                return AddFleet(_planet.Fleet, units);
            }
            else
            {
                return RecallFleet(_planet.Fleet, units);
            }
        }

        public VoidResult RecallAllUnitsFromBunker()
        {
            // Takes a list snapshot of every bunker unit and sends it back to the planet fleet.
            var result = RecallFleet(_planet.Fleet, Fleet.Units.SafeCast<IFleetUnit>().ToList());

            // On failure it returns early, so the recall-all warning is not raised.
            if (result.Failure)
            {
                return result;
            }

            // Raised only after success, on top of the per-move warnings that UpdateBunker already
            // sent.
            User.Context.LocalMapWarnings.OnBunkerRecallAll(this.User);
            return ErrorCode.None;
        }

        /// <summary>
        /// Метод используется для добавления юнитей в бункер.
        /// </summary>
        public VoidResult AddFleet(Fleet source, IEnumerable<IFleetUnit> units)
        {
            // Both wrappers pass only the direction flag. Here the given fleet is the source; in
            // RecallFleet it is the target.
            return UpdateBunker(true, source, units);
        }

        /// <summary>
        /// Метод используется для отзыва юнитей из бункера.
        /// </summary>
        public VoidResult RecallFleet(Fleet target, IEnumerable<IFleetUnit> units)
        {
            return UpdateBunker(false, target, units);
        }

        private VoidResult UpdateBunker(bool add, Fleet context, IEnumerable<IFleetUnit> units)
        {
            // The sequence is materialised once so that Validate, the warning fleet and the move
            // all see the same items. A lazy query enumerated three times could yield different
            // items or repeat its work.
            units = units.ToList();

            //Валидация юнитей
            var result = Validate(units, add);
            
            if (result.Failure)
            {
                return result;
            }

            //Флот юнитей для записи в варн
            var fleetWarn = new Fleet(User.Bonuses);
            fleetWarn.AddUnits(units);

            if (add)
            {
                // On add the bunker fleet receives and context is the argument. On recall the
                // roles swap.
                var fleetResult = Fleet.AddFleet(context, units);

                // Validation has already passed, so a failure here comes from the fleet operation
                // itself, and no warning is raised.
                if (fleetResult.Failure)
                {
                    return fleetResult;
                }

                User.Context.UserWarnings.OnAddedToBunker(User, fleetWarn);
            }
            else
            {
                var fleetResult = context.AddFleet(Fleet, units);

                if (fleetResult.Failure)
                {
                    return fleetResult;
                }

                User.Context.UserWarnings.OnRemovedFromBunker(User, fleetWarn);
            }

            // Raised for both directions, only after a successful move.
            User.Context.LocalMapWarnings.OnBunkerUpdate(User);
            return ErrorCode.None;
        }

        public VoidResult Validate(IEnumerable<IFleetUnit> units, bool add)
        {
            if (add)
            {
                return ValidateAdd(units);
            }
            return ValidateRecall(units);
        }

        /// <summary>
        /// Fleet form of the check. Each unit must exist on the planet fleet by Params.Id, in at
        /// least the same count, and must not be Defense. Then the total must fit. For example,
        /// with AvailableSpace 10, three units of volume 4 need 12 and get
        /// Bunker_NotEnoughSpaceInBunker.
        /// </summary>
        public VoidResult ValidateAdd(Fleet fleet)
        {
            var planetFleet = _planet.Fleet;

            if (fleet != null)
            {
                foreach (var unit in fleet.Units)
                {
                    // The first planet unit with the same Params.Id is used.
                    var planetUnit = planetFleet.Units.FirstOrDefault(u => u.Params.Id == unit.Params.Id);

                    if (planetUnit == null)
                    {
                        return ErrorCode.Bunker_NoUnitWithIdFoundInBase;
                    }

                    if (planetUnit.Count < unit.Count)
                    {
                        return ErrorCode.Bunker_NotEnoughUnitsWithIdFoundInBase;
                    }

                    // This check comes after the presence and count checks, so a Defense unit
                    // missing from the planet reports not-found instead.
                    if (unit.Params.Category == UnitParams.CategoryType.Defense)
                    {
                        return ErrorCode.Bunker_CantSendDefenseUnitToBunker;
                    }
                }
            }

            // A null fleet counts as 0. A zero total skips the space check, so it passes even when
            // AvailableSpace is negative.
            var totalUnits = fleet?.Units.Sum(u => u.Params.Units * u.Count) ?? 0;

            if (totalUnits != 0 && AvailableSpace < totalUnits)
            {
                return ErrorCode.Bunker_NotEnoughSpaceInBunker;
            }

            return ErrorCode.None;
        }

        /// <summary>
        /// Null and empty input both return Bunker_UnitsToRemoveEmpty. Each unit must exist in the
        /// bunker by Id with at least the requested count.
        /// </summary>
        public VoidResult ValidateRecall(IEnumerable<IFleetUnit> units)
        {
            if (units == null)
            {
                return ErrorCode.Bunker_UnitsToRemoveEmpty;
            }

            // ToDictionary throws ArgumentException if the bunker fleet holds two units with the
            // same Id.
            var bunkerUnits = Fleet.Units.ToDictionary(u => u.Id);
            // This flag detects an empty sequence in the same pass, without enumerating it a
            // second time.
            var recall      = false;

            foreach (var unit in units)
            {
                recall = true;
                // An Id missing from the bunker gives null, which maps to
                // Bunker_NoUnitWithIdFoundInBunker.
                var bunkerUnit = bunkerUnits.GetValueOrDefault(unit.Id);

                if (bunkerUnit == null)
                {
                    return ErrorCode.Bunker_NoUnitWithIdFoundInBunker;
                }

                if (bunkerUnit.Count < unit.Count)
                {
                    return ErrorCode.Bunker_NotEnoughUnitsWithIdFoundInBunker;
                }
            }

            if (!recall)
            {
                return ErrorCode.Bunker_UnitsToRemoveEmpty;
            }

            return ErrorCode.None;
        }

        /// <summary>
        /// List form of the check. Each unit's params come from GameParams by Id, not from the
        /// planet fleet. Unknown ids and Defense units are rejected, and the required space is
        /// summed. For example, 5 units of volume 2 plus 3 of volume 1 need 13, so AvailableSpace
        /// 12 fails.
        /// </summary>
        public VoidResult ValidateAdd(IEnumerable<IFleetUnit> units)
        {
            if (units == null)
            {
                return ErrorCode.Bunker_UnitsToAddEmpty;
            }

            long spaceRequired = 0;

            foreach (var unit in units)
            {
                var unitParams = GetParams(unit.Id);

                if (unitParams == null)
                {
                    return VoidResult.CreateFailed(ErrorCode.Fleet_UnitNotFound, unit.Id);
                }
                
                //Проверка класса юнити
                if (unitParams.Category == UnitParams.CategoryType.Defense)
                {
                    return ErrorCode.Bunker_CantSendDefenseUnitToBunker;
                }

                spaceRequired += unitParams.Units * unit.Count;
            }

            // A zero total covers an empty sequence as well as counts or volumes that are all
            // zero.
            if (spaceRequired == 0)
            {
                return ErrorCode.Bunker_UnitsToAddEmpty;
            }

            if (AvailableSpace < spaceRequired)
            {
                return ErrorCode.Bunker_NotEnoughSpaceInBunker;
            }

            return ErrorCode.None;
        }

        /// <summary>
        /// Returns true only when it had to act. It recomputes the free space the same way
        /// AvailableSpace does, and zero or more is treated as a valid state.
        /// </summary>
        public bool FixState()
        {
            var availableSpace = _planet.ProtectedFleet - Fleet.Units.Sum(u => u.Params.Units * u.Count);

            if (availableSpace >= 0)
            {
                return false; //состояние ок
            }

            // The recall result is not checked. It is logged either way, and the method still
            // returns true.
            var recallResult = RecallAllUnitsFromBunker();

            // Recomputed after the recall so the log shows the space before and after.
            var availableSpaceNow = _planet.ProtectedFleet - Fleet.Units.Sum(u => u.Params.Units * u.Count);

            SA.Common.SharedProviders.SharedLogs.Instance.LogWarning(
                $"Fixing bunker of user {_planet.User.Id}. " +
                $"Previous av.:{availableSpace} Current av.: {availableSpaceNow}. Recall result: {recallResult}");

            return true; //исправили
        }

        private UnitParams GetParams(string unitId)
        {
            return GameParams.Instance.GetUnitParams(unitId);
        }
    }
}
