/*
 * Turns daily event notices into player rewards, using the event parameters looked up by EventId.
 * A finished report pays the tier that matches the player's league and final ranking. A milestone
 * report pays the indexed milestone of the player's league. Each Apply then calls a matching
 * protected OnApply hook so subclasses can react after the base work. Start and place-change
 * notices only reach their hook.
 */
using System.Linq;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.NoticeSystem.Handlers.Abstract;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Transferable.Notices;
namespace SA.Shared.Logic.Modules.UserLogic.Reports
{
    public class DailyEventReportHandler : UserNoticeHandler, INoticeHandlerT<DailyEventFinishedReport>, INoticeHandlerT<MilestoneReachedReport>, INoticeHandlerT<DailyEventStartedNotice>, INoticeHandlerT<DailyEventPlaceChangedNotice>
    {
        #region .ctor
        public DailyEventReportHandler(User user) : base(user) {}
        #endregion
        #region Operations
        public void Apply(DailyEventFinishedReport notice)
        {
            var eventParams = EventsParams.Instance.GetEventParams(notice.EventId);
            // An unknown event returns here, before OnApply, so subclasses are not notified
            // either.
            if (eventParams == null)
                return;
            if (eventParams.Rewards != null)
            {
                var leagueRewards = eventParams.Rewards.FirstOrDefault(r => r.LeagueId == notice.League);
                if (leagueRewards != null && leagueRewards.Rewards != null)
                {
                    // The first tier whose inclusive place range holds RankingPosition wins. A
                    // position outside every range grants nothing but still reaches OnApply.
                    var reward = leagueRewards.Rewards.FirstOrDefault(r => notice.RankingPosition >= r.PlaceFrom && notice.RankingPosition <= r.PlaceTo);
                    if (reward != null)
                    {
                        // The format is description;place;eventId, with the place written one
                        // higher than RankingPosition, so position 0 appears as 1.
                        string rewardString = string.Format("{0};{1};{2}", reward.RewardDescription, notice.RankingPosition + 1, notice.EventId);
                        var items = reward.Reward;
                        // For corporate events, CustomPremiumPackInfo items are stripped from the
                        // tier before granting.
                        if (eventParams.Corporate)
                            items = reward.Reward.Where(r => !(r is CustomPremiumPackInfo)).ToArray();
                        // LastRewardId is read as the id of the new reward, then the grant runs
                        // and the reward warning follows.
                        var customReward = new EventPlaceCustomReward(User.Inventory.LastRewardId, rewardString, items, SharedTime.Instance.Now, (ushort)notice.RankingPosition, eventParams.EventId);
                        User.Inventory.GiveReward(customReward);
                        User.Context.UserWarnings.OnRewardAdded(User, customReward);
                    }
                }
            }
            OnApply(notice);
        }
        public void Apply(MilestoneReachedReport notice)
        {
            var eventParams = EventsParams.Instance.GetEventParams(notice.EventId);
            if (eventParams == null)
                return;
            if (eventParams.Milestones != null)
            {
                var leagueMilestones = eventParams.Milestones.FirstOrDefault(r => r.LeagueId == notice.League);
                // The Length check keeps the array read in range at the top end, so an index past
                // the last milestone grants nothing.
                if (leagueMilestones != null && leagueMilestones.Milestones != null && leagueMilestones.Milestones.Length > notice.MilestoneIndex)
                {
                    var milestone = leagueMilestones.Milestones[notice.MilestoneIndex];
                    var rewardString = string.Format("{0};{1};{2}", milestone.RewardDescription, milestone.PointsCount, notice.EventId);
                    // The milestone number passed on is one-based: index 0 becomes 1.
                    var customReward = new MilestoneCustomReward(User.Inventory.LastRewardId, rewardString, milestone.Reward, SharedTime.Instance.Now, (ushort)(notice.MilestoneIndex + 1), eventParams.EventId);
                    User.Inventory.GiveReward(customReward);
                    User.Context.UserWarnings.OnRewardAdded(User, customReward);
                }
            }
            OnApply(notice);
        }
        public void Apply(DailyEventStartedNotice notice)
        {
            OnApply(notice);
        }
        public void Apply(DailyEventPlaceChangedNotice notice)
        {
            OnApply(notice);
        }
        /// <summary>
        /// These empty hooks run last in each Apply, so overriding them adds behaviour without
        /// touching the reward logic.
        /// </summary>
        protected virtual void OnApply(DailyEventFinishedReport report) { }
        protected virtual void OnApply(MilestoneReachedReport report) { }
        protected virtual void OnApply(DailyEventStartedNotice notice) { }
        protected virtual void OnApply(DailyEventPlaceChangedNotice notice) { }
        #endregion
    }
}
