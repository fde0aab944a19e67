/*
 * Decides whether a user may send a given mission to a galaxy entity, and whether a unit type may
 * take part in a mission. Mission checks rely on the entity's CanBeAttacked, CanBeSpied and IsAlly
 * answers. Any mission type that is not listed passes with ErrorCode.None. The unit check
 * restricts only the two espionage missions, which accept just units with Spy specialization;
 * every other mission accepts any non-null unit parameters.
 */
using System.Collections.Generic;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public static class FlightValidator
    {
        public static ErrorCode ValidateFlightParams(User user, FlightMissionType mission, GalaxyEntity targetGalaxyEntity, List<UnitInfo> units = null)
        {
            switch (mission)
            {
                case FlightMissionType.Attack:
                    // A shield maps to its own code, a target that is too weak or too strong maps
                    // to the power-range code, and any result other than Ok maps to the generic
                    // cannot-be-attacked code.
                    switch (targetGalaxyEntity.CanBeAttacked(user))
                    {
                        case GalaxyEntity.Result.Shield: return ErrorCode.Flight_TargetIsUnderShield;
                        case GalaxyEntity.Result.WeakUser:
                        case GalaxyEntity.Result.StrongUser: return ErrorCode.Flight_TargetPowerIsNotInRange;
                        case GalaxyEntity.Result.Ok: break;
                        default: return ErrorCode.Flight_TargetCannotBeAttacked;
                    }

                    // An attack that passes the check falls out of the switch to ErrorCode.None.
                    break;
                case FlightMissionType.GeneralEspionage:
                case FlightMissionType.FleetEspionage:
                    // Any spy result other than Ok is reported as an unavailable target.
                    return targetGalaxyEntity.CanBeSpied(user) == GalaxyEntity.Result.Ok ? ErrorCode.None : ErrorCode.Flight_TargetNotAvailable;

                case FlightMissionType.Transport:
                    // Transport and Reinforce both require the target to be an ally of the user.
                    return targetGalaxyEntity.IsAlly(user) ? ErrorCode.None : ErrorCode.Flight_TargetNotAvailable;

                case FlightMissionType.Reinforce:
                    return targetGalaxyEntity.IsAlly(user) ? ErrorCode.None : ErrorCode.Flight_TargetNotAvailable;
            }
            return ErrorCode.None;
        }

        public static bool IsValidUnitForEspionage(UnitParams unitParams)
        {
            return unitParams != null && unitParams.Specialization == UnitParams.SpecializationType.Spy;
        }

        public static bool IsValidUnitForMission(UnitParams unitParams, FlightMissionType mission)
        {
            // Null parameters are rejected for every mission, including ones that would otherwise
            // accept any unit.
            if (unitParams == null)
            {
                return false;
            }

            switch (mission)
            {
                case FlightMissionType.GeneralEspionage:
                case FlightMissionType.FleetEspionage:
                    return IsValidUnitForEspionage(unitParams);
                default: return true;
            }
        }
    }
}
