/*
 * Applies the item ItemId that belongs to the reward RewardId through the user's inventory. On
 * failure, validation keeps the CanApplyRewardItem error code and adds a message naming both ids.
 * Item_Null is treated as a warning on top of the base warning codes.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Items;

namespace SA.Shared.Logic.Commands
{
    [MessagePackObject]
    public sealed class ApplyRewardItemCmd : RemoteFirstCommand
    {
        public ApplyRewardItemCmd() { }

        [Key(0)]
        public int RewardId { get; set; }

        [Key(1)]
        public string ItemId { get; set; }

        #region Overrides of CommandBase

        public override VoidResult Execute(User user)
        {
            return user.Inventory.ApplyRewardItem(RewardId, ItemId);
        }

        public override VoidResult Validate(User user)
        {
            var validateResult = user.Inventory.CanApplyRewardItem(RewardId, ItemId);
            if (validateResult.Success)
                return validateResult;

            return VoidResult.CreateFailedValidation(validateResult.ErrorCode, $"Can't apply {ItemId} from {RewardId}");
        }

        /// <summary>
        /// Only Item_Null is added here; any code the base already marks as a warning stays one.
        /// </summary>
        public override bool IsErrorCodeWarning(ErrorCode originalCode)
        {
            var baseRes = base.IsErrorCodeWarning(originalCode);

            if (!baseRes)
                switch (originalCode)
                {
                    case ErrorCode.Item_Null:
                        return true;
                }

            return baseRes;
        }


        #endregion
    }
}
