/*
 * Finalises finished work of one kind (research, unit or defence-unit production, or unit repair)
 * that waits for the player to apply it. Validate accepts only those four ApplicableEntityType
 * values and fails with ManualApplicableEntity_NotFound for any other. Execute first runs the
 * RemoteFirstCommand base execution and stops on its error. It then dispatches on the same value
 * to the user's technology logic or to the production or repair-shop logic of the user's planet.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using UnityEngine.Assertions;

namespace SA.Shared.Logic.Commands
{
    [MessagePackObject]
    public sealed class ApplyEntityCompletion : RemoteFirstCommand
    {
        public ApplyEntityCompletion() { }

        /// <summary>
        /// Sets the kind of work to apply; the parameterless constructor leaves EntityType at its
        /// default.
        /// </summary>
        public ApplyEntityCompletion(ApplicableEntityType entityType)
        {
            EntityType = entityType;
        }

        /// <summary>
        /// Serialised under key 0; selects which kind of completed work gets applied.
        /// </summary>
        [Key(0)]
        public ApplicableEntityType EntityType { get; set; }

        #region Overrides of CommandBase

        public override VoidResult Validate(User user)
        {
            switch (EntityType)
            {
                case ApplicableEntityType.Research:
                case ApplicableEntityType.UnitProduction:
                case ApplicableEntityType.DefenceUnitProduction:
                case ApplicableEntityType.UnitRepair:
                    break;
                default:
                    return VoidResult.CreateFailed(ErrorCode.ManualApplicableEntity_NotFound, EntityType.ToString());
            }
            return ErrorCode.None;
        }

        #endregion

        #region Overrides of RemoteFirstCommand

        public override VoidResult Execute(User user)
        {
            var res = base.Execute(user);
            if (res.ErrorCode != ErrorCode.None)
                return res;

            var userPlanetLogic = user.Planets.Planet;

            switch (EntityType)
            {
                case ApplicableEntityType.Research:
                    // Research is applied here only when GameParams requires manual application;
                    // otherwise the command succeeds and changes nothing.
                    return GameParams.Instance.RequireResearchManualApplication
                        ? user.Technologies.ApplyCompletedResearches()
                        : ErrorCode.None;
                case ApplicableEntityType.UnitProduction:
                // Both production kinds share one call, which receives EntityType to tell unit
                // production from defence-unit production.
                case ApplicableEntityType.DefenceUnitProduction:
                    return userPlanetLogic.UnitProductionBuildings.ApplyCompletedProductions(EntityType);
                case ApplicableEntityType.UnitRepair:
                    return userPlanetLogic.RepairShopBuilding.ApplyCompletedRepairs();
                default:
                    return VoidResult.CreateFailed(ErrorCode.ManualApplicableEntity_NotFound, EntityType.ToString());
            }
        }

        #endregion
    }
}
