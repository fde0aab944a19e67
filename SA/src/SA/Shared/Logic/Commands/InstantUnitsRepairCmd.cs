/*
 * Defines a command that repairs the listed units at once. Both the check and the action go to the
 * repair shop of the user's current planet, which receives the same Units list.
 */
using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Commands
{
    /// <summary>
    /// Repairs the given units from maintenance at once for premium currency.
    /// </summary>
    [MessagePackObject]
    public sealed class InstantUnitsRepairCmd : RemoteFirstCommand
    {
        /// <summary>
        /// Serialized at key 0. The list is passed to the repair shop exactly as received, without
        /// any filtering here.
        /// </summary>
        [Key(0)]
        public List<UnitInfo> Units { get; set; }

        public override VoidResult Execute(User user)
        {
            var originalResult = base.Execute(user);
            if (originalResult.Failure)
            {
                return originalResult;
            }

            return user.Planets.Planet.RepairShopBuilding.InstantRepair(Units);
        }

        /// <summary>
        /// The repair shop decides whether the instant repair is allowed. A failure is re-wrapped
        /// as a validation failure, and success returns ErrorCode.None.
        /// </summary>
        public override VoidResult Validate(User user)
        {
            var validationResult = user.Planets.Planet.RepairShopBuilding.CanRepairInstanly(Units);
            if (validationResult.Failure)
            {
                return VoidResult.CreateFailedValidation(validationResult);
            }

            return ErrorCode.None;
        }
    }
}
