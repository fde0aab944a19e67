/*
 * Sends a list of units to the repair shop on the user's home planet. Validate asks the repair
 * shop building CanStartRepairing and wraps a failure as a validation failure. Execute runs the
 * CommandBase step first and, if it succeeds, calls StartRepairing with the same list.
 */
using System.Collections.Generic;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Storable.UserLogic;
using UnityEngine;
using MessagePack;

namespace SA.Shared.Logic.Commands
{
    [MessagePackObject]
    public sealed class StartUnitsRepairingCmd : CommandBase
	{
        [Key(0)]
        public List<UnitInfo> Units { get; set; }

		public override VoidResult Execute(User user)
		{
			var originalResult = base.Execute(user);
			if (originalResult.Failure)
			{
				return originalResult;
			}

            return user.Planets.Planet.RepairShopBuilding.StartRepairing(Units);
        }

		public override VoidResult Validate(User user)
		{
            var validationResult = user.Planets.Planet.RepairShopBuilding.CanStartRepairing(Units);
            if (validationResult.Failure)
            {
                return VoidResult.CreateFailedValidation(validationResult);
            }

            return ErrorCode.None;
		}

        /// <summary>
        /// Adds TWC_NotEnoughResources to the warning codes the base recognizes; every other code
        /// keeps the base answer.
        /// </summary>
        public override bool IsErrorCodeWarning(ErrorCode originalCode)
        {
            var originalCheck = base.IsErrorCodeWarning(originalCode);

            if (!originalCheck)
            {
                if (originalCode == ErrorCode.TWC_NotEnoughResources)
                {
                    return true;
                }
            }

            return originalCheck;
        }
    }
}
