/*
 * Validate passes once any warp slot can be used; Execute runs the base command first, then tries
 * every slot and reports success if at least one slot was used.
 */
using System.Linq;
using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;

namespace SA.Shared.Logic.Commands
{
    /// <summary>
    /// Moves the units of every usable warp slot into the repair shop's maintenance, slot by slot
    /// while capacity lasts. It fails only if no slot could be used.
    /// </summary>
    [MessagePackObject]
    public sealed class MoveAllUnitsToMaintenanceCmd : RemoteFirstCommand
    {
        public override VoidResult Execute(User user)
        {
            var originalResult = base.Execute(user);
            if (originalResult.Failure)
            {
                return originalResult;
            }

            VoidResult result = ErrorCode.TWC_SlotIsEmpty;
            // The flight ids are copied to a list first, so the loop does not enumerate Slots
            // while UseSlot runs.
            var flightIds = user.Warp.Slots.Select(s => s.Contents.FlightId).ToList();
            foreach (var flightId in flightIds)
            {
                if (user.Warp.CanUseSlot(flightId) != ErrorCode.None)
                    continue;

                var slotResult = user.Warp.UseSlot(flightId);
                // The first success is kept and later failures cannot replace it; while every slot
                // fails, the latest failure is kept. For example, fail, success, fail gives
                // success.
                if (slotResult.Success || result.Failure)
                    result = slotResult;
            }

            return result;
        }

        public override VoidResult Validate(User user)
        {
            var res = ErrorCode.TWC_SlotIsEmpty;
            foreach (var slot in user.Warp.Slots)
            {
                res = user.Warp.CanUseSlot(slot.Contents.FlightId);
                if (res == ErrorCode.None)
                    return res;
            }

            // With no slots this is TWC_SlotIsEmpty; otherwise it is the error of the last slot
            // checked.
            return VoidResult.CreateFailedValidation(res);
        }
    }
}
