/*
 * Defines a command that moves a flight's units into the repair shop. Validate only asks the warp
 * module whether the slot of FlightId can be used. Execute passes FlightId to the repair shop of
 * the current planet.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;

namespace SA.Shared.Logic.Commands
{
    /// <summary>
    /// Moves the units lost in a flight from their warp slot into the repair shop's maintenance.
    /// </summary>
    [MessagePackObject]
    public sealed class MoveUnitsToMaintenenceCmd : RemoteFirstCommand
    {
        [Key(0)]
        public int FlightId { get; set; }

        public override VoidResult Execute(User user)
        {
            var originalResult = base.Execute(user);
            if (originalResult.Failure)
            {
                return originalResult;
            }

            return user.Planets.Planet.RepairShopBuilding.MoveToRepairShop(FlightId);
        }

        public override VoidResult Validate(User user)
        {
            // The check uses the warp slot alone. Any code other than None is turned into a
            // validation failure.
            var res = user.Warp.CanUseSlot(FlightId);
            if (res == ErrorCode.None)
                return res;

            return VoidResult.CreateFailedValidation(res);
        }
    }
}
