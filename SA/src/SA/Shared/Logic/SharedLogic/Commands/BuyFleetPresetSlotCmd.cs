/*
 * Buys one more fleet preset slot for premium currency. Validate and Execute each ask the fleet
 * presets module for the price, so each step uses the price current at that moment.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;

namespace SA.Shared.Logic.SharedLogic.Commands
{
    [MessagePackObject]
    public sealed class BuyFleetPresetSlotCmd : CommandBase
    {
        public BuyFleetPresetSlotCmd() {}

        #region Overrides of CommandBase

        public override VoidResult Validate(User user)
        {
            var validation = base.Validate(user);
            if (validation.Failure)
                return validation;
            var price = user.FleetPresets.NewSlotPrice();
            // Lacking premium is reported as a validation failure, unlike BuyBookmarkSlotCmd,
            // which returns the plain code.
            if (!user.PremiumModule.Has(price))
                return VoidResult.CreateFailedValidation(ErrorCode.Premium_NotEnough, null);

            return ErrorCode.None;
        }

        public override VoidResult Execute(User user)
        {
            var price = user.FleetPresets.NewSlotPrice();
            // The slot is added only when Spend took exactly the price.
            if (user.PremiumModule.Spend(price) != price)
                return ErrorCode.Premium_NotEnough;

            user.FleetPresets.AddSlot();
            return ErrorCode.None;
        }

        #endregion
    }
}
