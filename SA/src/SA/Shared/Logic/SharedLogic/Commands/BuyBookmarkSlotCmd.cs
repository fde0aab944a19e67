/*
 * Buys one extra bookmark slot for premium currency at the price given by the bookmarks module.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;

namespace SA.Shared.Logic.SharedLogic.Commands
{
    [MessagePackObject]
    public sealed class BuyBookmarkSlotCmd : RemoteFirstCommand
    {
        public BuyBookmarkSlotCmd() { }

        #region Overrides of CommandBase

        public override VoidResult Validate(User user)
        {
            var validation = base.Validate(user);
            if (validation.Failure)
                return validation;

            var price = user.Bookmarks.NewSlotPrice();
            // After the base validation passes, this only checks that the user holds at least the
            // current slot price.
            return user.PremiumModule.Has(price) ? ErrorCode.None : ErrorCode.Premium_NotEnough;
        }

        public override VoidResult Execute(User user)
        {
            var price = user.Bookmarks.NewSlotPrice();
            // Spend returns the amount actually taken; anything other than the full price aborts
            // before a slot is added, while price 100 with 100 spent adds one slot.
            if (user.PremiumModule.Spend(price) != price)
                return ErrorCode.Premium_NotEnough;

            user.Bookmarks.AddSlots(1);
            return ErrorCode.None;
        }

        #endregion
    }
}
