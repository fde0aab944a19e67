/*
 * Grants a configured reward when a notice names its id. The matching entry in
 * GameParams.TriggerableRewards supplies the description and items. A missing table or an unknown
 * id is ignored without any log.
 */
using System.Linq;
using SA.Shared.Logic.Modules.NoticeSystem.Handlers.Abstract;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Transferable.Notices;
namespace SA.Shared.Logic.Modules.UserLogic.Reports
{
    public class TriggerableRewardNoticeHandler : UserNoticeHandler, INoticeHandlerT<TriggerableRewardReceivedNotice>
    {
        #region .ctor
        public TriggerableRewardNoticeHandler(User user) : base(user) {}
        #endregion

        #region Operations

        public void Apply(TriggerableRewardReceivedNotice notice)
        {
            if(GameParams.Instance.TriggerableRewards == null)
                return;

            // Duplicate ids in the table resolve to the first match.
            var rewardParams = GameParams.Instance.TriggerableRewards.FirstOrDefault(t => t.RewardId == notice.RewardId);
            if (rewardParams == null)
                return;
            User.Inventory.GiveReward(rewardParams.Description, rewardParams.Items, rewardParams.RewardId);
        }
        #endregion
    }
}
