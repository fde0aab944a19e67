/*
 * Activates a unit by entity id through the planet's unit production buildings: Validate checks
 * CanActivateUnit for EntityId, and Execute calls ActivateUnit.
 */
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using MessagePack;

namespace SA.Shared.Logic.Commands
{
	/// <summary>
	/// MessagePackObject marks the command for MessagePack serialization, and the empty public
	/// constructor lets it be created when deserialized.
	/// </summary>
	[MessagePackObject]
    public sealed class ActivateUnitCmd : EntityCmdBase
	{
        public ActivateUnitCmd()
        {
        }

        protected override VoidResult Execute(User user, UserPlanet planet, string entityId)
        {
            return planet.UnitProductionBuildings.ActivateUnit(entityId);
        }

        protected override VoidResult Validate(User user, UserPlanet planet)
        {
            // Any code other than None becomes a failed validation that carries that code.
            var result = planet.UnitProductionBuildings.CanActivateUnit(EntityId);
            if (result == ErrorCode.None)
            {
                return VoidResult.CreateSuccess();
            }

            return VoidResult.CreateFailedValidation(result);
        }

	}
}
