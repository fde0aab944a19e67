/*
 * Uses one inventory item, identified by Id, on an optional ItemTarget. Validate wraps a failed
 * CanApplyItem check as a validation failure carrying the item id, and Execute applies the item
 * through the inventory. IsErrorCodeWarning adds a missing timeline or item to the base warning
 * codes. CanRejectForSync decides whether the command may be dropped during sync.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Parameters.GameParameters;
using UnityEngine.Assertions;

namespace SA.Shared.Logic.Commands
{
    [MessagePackObject]
    public class ApplyItemCmd : RemoteFirstCommand
    {
        public ApplyItemCmd() { }

        [Key(0)]
        public string Id { get; set; }

        [Key(1)]
        public ItemTarget Target { get; set; }

        #region Overrides of CommandBase

        public override VoidResult Execute(User user)
        {
            return user.Inventory.ApplyItem(Id, Target);
        }

        public override VoidResult Validate(User user)
        {
            var validateResult = user.Inventory.CanApplyItem(Id, Target);
            if (validateResult.Success)
                return validateResult;

            return VoidResult.CreateFailedValidation(validateResult.ErrorCode, Id);
        }

        /// <summary>
        /// Timeline_Null and Item_Null count as warnings in addition to whatever the base already
        /// treats as one; other codes keep the base answer.
        /// </summary>
        public override bool IsErrorCodeWarning(ErrorCode originalCode)
        {
            var baseRes = base.IsErrorCodeWarning(originalCode);

            if (!baseRes)
                switch (originalCode)
                {
                    case ErrorCode.Timeline_Null:
                    case ErrorCode.Item_Null:
                        return true;
                }

            return baseRes;
        }
        #endregion

        /// <summary>
        /// Returns true when the item's parameters can't be found, or for a TimeReduce item whose
        /// target timeline is gone or has at most 2 seconds left: 1.5 s remaining gives true, 10 s
        /// gives false. Other item types and a TimeReduce item without a target give false.
        /// </summary>
        public override bool CanRejectForSync(User user)
        {
            var item = user.Inventory.FindItem(Id);
            // A CustomItem in the inventory supplies its own parameters; otherwise the id is
            // looked up in GameParams.
            var itemParamsReal = (item as CustomItem)?.GetItemParams() ?? GameParams.Instance.GetItem(Id);
            if (itemParamsReal == null)
                return true;
            if (itemParamsReal.Type != ItemParams.ItemType.TimeReduce)
                return false;
            if (Target == null)
                return false;
            var timelineProcess = user.Timelines.FindTimelineProcess(Target.TimelineId);
            return timelineProcess == null || timelineProcess.Timeline.RemainingTime.TotalSeconds <= 2;
        }
    }
}
