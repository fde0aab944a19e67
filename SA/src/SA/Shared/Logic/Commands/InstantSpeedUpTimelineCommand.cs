/*
 * Defines a command that finishes a timed process at once. BoostableType picks the module:
 * buildings, technologies, unit production or repair shop. TimelineId is passed to the matching
 * instant method. Validate and Execute switch over the same four kinds, so a new kind has to be
 * added to both. An unknown kind fails with ParameterNotProvided.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;

namespace SA.Shared.Logic.Commands
{
    /// <summary>
    /// Finishes a running construction, research, unit production or unit repair at once for
    /// premium currency. The process is found by its timeline id in the module of its kind.
    /// </summary>
    [MessagePackObject]
    public sealed class InstantSpeedUpTimelineCommand : RemoteFirstCommand
    {
        /// <summary>
        /// Leaves TimelineId at 0 and BoostableType at its default, so that both can be filled
        /// through the setters.
        /// </summary>
        public InstantSpeedUpTimelineCommand()
        {
        }

        /// <summary>
        /// Copies both keys from an entity that is being boosted, so the command targets that
        /// entity's process.
        /// </summary>
        public InstantSpeedUpTimelineCommand(IBoostableEntity entity)
        {
            TimelineId = entity.TimelineId;
            BoostableType = entity.BoostableType;
        }

        [Key(0)]
        public int TimelineId { get; set; }

        [Key(1)]
        public BoostableEntityType BoostableType { get; set; }

        public override VoidResult Execute(User user)
        {
            var originalResult = base.Execute(user);
            if (originalResult.Failure)
            {
                return originalResult;
            }

            // Constructions, unit production and repairs are looked up on the user's current
            // planet. Research is looked up on the user's technologies, since it is not tied to a
            // planet.
            var planet = user.Planets.Planet;
            switch (BoostableType)
            {
                case BoostableEntityType.Construction:
                    return planet.BuildingsModule.InstantBuild(TimelineId);
                case BoostableEntityType.Research:
                    return user.Technologies.InstantResearch(TimelineId);
                case BoostableEntityType.UnitProduction:
                    return planet.UnitProductionBuildings.CompleteUnitProduction(TimelineId);
                case BoostableEntityType.UnitRepair:
                    return planet.RepairShopBuilding.InstantSpeedUpRepair(TimelineId);
                default:
                    // An unknown kind fails here with its name as the message. Validate reports
                    // the same code without a message.
                    return VoidResult.CreateFailed(ErrorCode.ParameterNotProvided, BoostableType.ToString());
            }
        }

        public override VoidResult Validate(User user)
        {
            var planet = user.Planets.Planet;
            VoidResult result;
            switch (BoostableType)
            {
                case BoostableEntityType.Construction:
                    result = planet.BuildingsModule.CanBuildInstantly(TimelineId);
                    break;
                case BoostableEntityType.Research:
                    result = user.Technologies.ValidateInstantResearch(TimelineId);
                    break;
                case BoostableEntityType.UnitProduction:
                    result = planet.UnitProductionBuildings.ValidateInstantUnitProduction(TimelineId);
                    break;
                case BoostableEntityType.UnitRepair:
                    result = planet.RepairShopBuilding.CanInstantSpeedUpRepair(TimelineId);
                    break;
                default:
                    result = ErrorCode.ParameterNotProvided;
                    break;
            }

            // A successful check is returned unchanged. Any failure from a module is re-wrapped as
            // a validation failure.
            return result.Success ? result : VoidResult.CreateFailedValidation(result);
        }
    }
}
