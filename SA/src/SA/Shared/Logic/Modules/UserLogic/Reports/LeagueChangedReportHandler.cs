/*
 * Reacts to league changes for a player and for their corporation. On a rise, it walks every
 * league between the old and new ids: it grants each league's reward items once, raises a league
 * warning and stamps the improvement time. On a drop, it only raises a warning for the new league,
 * and equal ids do nothing. Sets in the inventory record which leagues have already paid out, so a
 * repeated or overlapping report cannot pay twice.
 */
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.NoticeSystem.Handlers.Abstract;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.Reports.Leagues;
namespace SA.Shared.Logic.Modules.UserLogic.Reports
{
    public class LeagueChangedReportHandler : UserNoticeHandler, INoticeHandlerT<UserLeagueChangedReport>, INoticeHandlerT<CorporationLeagueChangedReport>
    {
        #region .ctor
        public LeagueChangedReportHandler(User user) : base(user) { }
        #endregion
        #region Operations
        public virtual void Apply(CorporationLeagueChangedReport notice)
        {
            if (notice.NewLeagueId > notice.PreviousLeagueId)
            {
                // Walks each league passed, with inclusive bounds: moving from 2 to 5 visits 3, 4
                // and 5.
                for (int i = notice.PreviousLeagueId + 1; i <= notice.NewLeagueId; ++i)
                {
                    LeagueParam leagueParams = LeaguesParams.Instance.GetCorporationLeagueParams(i);
                    // A league without parameters is skipped, while later leagues in the range
                    // still pay.
                    if (leagueParams != null)
                    {
                        // Add returns false for a league already recorded, which skips the reward,
                        // the warning and the timestamp.
                        if (User.Inventory.GainedCorpLeagueRewards.Add(i))
                        {
                            AddReward(leagueParams.Reward);
                            User.Context.UserWarnings.OnLeagueChanged(User, leagueParams, true, true);
                            User.LastCorporateLeagueImprove = SharedTime.Instance.Now;
                        }
                    }
                }
            }
            else if (notice.NewLeagueId < notice.PreviousLeagueId)
            {
                LeagueParam leagueParams = LeaguesParams.Instance.GetCorporationLeagueParams(notice.NewLeagueId);
                // The first flag is false on a drop and true on a rise. The second flag is true
                // only in this corporation method, and the user path passes false.
                User.Context.UserWarnings.OnLeagueChanged(User, leagueParams, false, true);
            }
        }
        public virtual void Apply(UserLeagueChangedReport notice)
        {
            if (notice.NewLeagueId > notice.PreviousLeagueId)
            {
                for (int i = notice.PreviousLeagueId + 1; i <= notice.NewLeagueId; ++i)
                {
                    UserLeagueParam leagueParams = LeaguesParams.Instance.GetUserLeagueParams(i);

                    if (leagueParams != null)
                    {
                        if (User.Inventory.GainedLeagueRewards.Add(i))
                        {
                            AddReward(leagueParams.Reward);
                            User.Context.UserWarnings.OnLeagueChanged(User, leagueParams, true, false);
                            User.LastLeagueImprove = SharedTime.Instance.Now;
                        }
                    }
                }
            }
            else if (notice.NewLeagueId < notice.PreviousLeagueId )
            {
                var leagueParams = LeaguesParams.Instance.GetUserLeagueParams(notice.NewLeagueId);
                User.Context.UserWarnings.OnLeagueChanged(User, leagueParams, false, false);
            }
        }
        /// <summary>
        /// Each item info is turned into an item. Custom items are stored with their own count and
        /// take their parameters from the item itself. Other items are stored by id and count, with
        /// parameters from GameParams.
        /// </summary>
        void AddReward(ItemInfo[] rewards)
        {
            if(rewards == null)
                return;
            
            foreach (ItemInfo reward in rewards)
            {
                Items.Item item = User.Inventory.CreateItem(reward);
                ItemParams itemParams;
                var customItem = item as Items.CustomItem;
                if (customItem != null)
                {
                    itemParams = customItem.GetItemParams();
                    User.Inventory.AddCustomItem(customItem, customItem.Count);
                }
                else
                {
                    itemParams = GameParams.Instance.GetItem(item.Id);
                    User.Inventory.AddItem(item.Id, item.Count);
                }
                // The shop warning receives a fresh item built from reward.Id with count 1, not
                // the item created above.
                var addedItem = new Items.Item(reward.Id, 1);
                User.Context.ShopWarnings.OnItemLeagueRewarded(addedItem, itemParams);
            }
        }
        #endregion
    }
}
