/*
 * Buys Count units of item Id with no target: Validate asks the inventory whether the purchase is
 * possible and Execute performs it.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;

namespace SA.Shared.Logic.Commands
{
    [MessagePackObject]
    public sealed class BuyItemCmd :RemoteFirstCommand
    {
        public BuyItemCmd() {}

        [Key(0)]
        public string Id { get; set; }

        [Key(1)]
        public int Count { get; set; }

        #region Overrides of CommandBase

        public override VoidResult Validate(User user)
        {
            var validationResult = user.Inventory.CanBuyItem(Id, Count);
            // A failed check is rewrapped as a validation failure carrying the original error;
            // success becomes ErrorCode.None.
            return validationResult.Failure ? VoidResult.CreateFailedValidation(validationResult.Error) : ErrorCode.None;
        }

        public override VoidResult Execute(User user)
        {
            // Null is passed as the target, and Execute always reports ErrorCode.None.
            user.Inventory.BuyItem(Id, Count, null);
            return ErrorCode.None;
        }

        #endregion
    }
}
