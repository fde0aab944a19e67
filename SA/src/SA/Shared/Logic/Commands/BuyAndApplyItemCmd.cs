/*
 * Buys one unit of item Id and immediately applies it to Target, reusing ApplyItemCmd's Execute
 * for the apply step.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;

namespace SA.Shared.Logic.Commands
{
    [MessagePackObject]
    public sealed class BuyAndApplyItemCmd : ApplyItemCmd
    {
        public BuyAndApplyItemCmd() { }

        #region Overrides of CommandBase

        /// <summary>
        /// Both buying one item and applying it straight from the store must pass; the inherited
        /// CanApplyItem check is not called here, so the item doesn't have to be owned yet.
        /// </summary>
        public override VoidResult Validate(User user)
        {
            var validationResult = user.Inventory.CanBuyItem(Id, 1);
            if(validationResult.Failure)
                return validationResult;
            var applyValidationResult = user.Inventory.CanApplyItemFromStore(Id, Target);
            return applyValidationResult.Failure ? applyValidationResult : VoidResult.CreateSuccess(null);
        }

        public override VoidResult Execute(User user)
        {
            // Buying runs first with Target passed along; a successful apply afterwards is
            // reported as a plain success result.
            user.Inventory.BuyItem(Id, 1, Target);
            var executionResult = base.Execute(user);
            if (executionResult.Success)
                return VoidResult.CreateSuccess(null);

            return executionResult;
        }

        #endregion
    }
}
