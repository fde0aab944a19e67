/*
 * Builds the reward blocks shown for one ranking tier of an event and reports whether the player's
 * current rank falls inside that tier. On activation it walks the tier's reward items. In
 * corporate events each CustomPremiumPackInfo gets a block of its own under the corporate-credits
 * header, and all other items are gathered into one final block headed corporate or personal.
 * Ranking changes on the event source held in the view params are republished through
 * OnRankingChanged, and Subscribe and Unsubscribe attach and detach both handlers on that same
 * source.
 */
using Client.ModelsProviders;
using static Client.Wrappers.ClientEventsStore;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Localization;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Planet;
using System.Collections.Generic;
using UI.NScreens.LeagueRewardSubScreen.Model;

namespace UI.NScreens.EventsScreen
{
    public class EventRewardsRankRewardViewModel : ViewModelBase<EventRewardsRankRewardViewParams, UserModelProvider>
    {
        public EventTrigger OnRankingChanged = new EventTrigger();

        public readonly List<RewardBlockMasterViewComponent.RewardBlockParams> RewardBlocks =
            new List<RewardBlockMasterViewComponent.RewardBlockParams>();

        #region Properties
        /// <summary>
        /// PlaceFrom, PlaceTo and MyRankSpot are all one-based. For example, stored places 0..9
        /// with RankPosition 4 give tier 1..10 and spot 5, so IsMine is true. For a non-current
        /// event the spot is -1, which lies below any tier whose stored start is zero or more.
        /// </summary>
        public bool IsMine
        {
            get { return PlaceTo >= MyRankSpot && PlaceFrom <= MyRankSpot; }
        }

        public int PlaceFrom
        {
            get { return Reward.PlaceFrom + 1; }
        }

        public int PlaceTo
        {
            get { return Reward.PlaceTo + 1; }
        }

        public bool IsCurrent
        {
            get { return EventModelSource.IsCurrent; }
        }

        public bool IsCorporate
        {
            get { return EventModelSource.IsCorporate; }
        }

        private EventReward Reward
        {
            get { return ViewParams.Reward; }
        }

        private EventModelSource EventModelSource
        {
            get { return ViewParams.EventModelSource; }
        }

        private int MyRankSpot
        {
            // Adds one to the zero-based rank position so it compares directly with the one-based
            // PlaceFrom and PlaceTo.
            get { return IsCurrent ? EventModelSource.RankingInfo.RankPosition + 1 : -1; }
        }
        #endregion

        #region Lifecycle
        protected override void OnInitialized()
        {
        }

        protected override void OnActivated()
        {
            // Activation can run more than once on the same model, and without this clear the
            // blocks from an earlier activation would pile up.
            RewardBlocks.Clear();

            List<LeagueItemRewardInfo> rewards = new List<LeagueItemRewardInfo>();
            foreach (ItemInfo itemInfo in Reward.Reward)
            {
                if (IsCorporate)
                {
                    // Each credit pack becomes its own one-item block, and continue keeps it out
                    // of the shared list built below.
                    CustomPremiumPackInfo pack = itemInfo as CustomPremiumPackInfo;
                    if (pack != null)
                    {
                        List<LeagueItemRewardInfo> corpoCredits = new List<LeagueItemRewardInfo> { new LeagueItemRewardInfo(pack) };
                        RewardBlocks.Add(new RewardBlockMasterViewComponent.RewardBlockParams(NLocaleSystem.GetString("events_header_rewards_corporatecredits"), corpoCredits));

                        continue;
                    }
                }

                rewards.Add(new LeagueItemRewardInfo(itemInfo));
            }

            // The shared block is added even when every item was split off as a pack, so the list
            // may end with a block that holds no items.
            RewardBlocks.Add(new RewardBlockMasterViewComponent.RewardBlockParams(IsCorporate ? NLocaleSystem.GetString("events_header_rewards_corporate") : NLocaleSystem.GetString("events_header_rewards_personal"), rewards));
        }

        protected override void Subscribe()
        {
            EventModelSource.OnRankingChanged += RankingChanged;
            EventModelSource.OnDeactivated += EventModelSourceDeactivated;
        }

        protected override void Unsubscribe()
        {
            // Checks for null so Unsubscribe does not throw when the params carry no event source.
            if(EventModelSource != null)
            {
                EventModelSource.OnRankingChanged -= RankingChanged;
                EventModelSource.OnDeactivated -= EventModelSourceDeactivated;
            }
        }
        #endregion

        #region Handlers
        private void EventModelSourceDeactivated(EventModelSource eventModelSource)
        {
        }

        private void RankingChanged()
        {
            OnRankingChanged.Publish();
        }
        #endregion
    }
}
