/*
 * Carries the inputs for one ranking-tier reward view. The view model reads the event source and
 * the tier's reward from it, and the rest are the parent rewards view's shared pools, its icon
 * widget and the scroll view of its fold controller. These are passed through so that every tier
 * draws its item widgets and block views from the same pools.
 */
using static Client.Wrappers.ClientEventsStore;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.Pools;
using QUATELOR.Widgets;
using SA.Shared.Logic.Parameters;
using UI.NScreens.LeagueRewardSubScreen;
using UI.NScreens.LeagueRewardSubScreen.Model;
using UI.NScreens.LeagueScreen.Widgets;

namespace UI.NScreens.EventsScreen
{
    /// <summary>
    /// Holds every value as a public field set once in the constructor, with no checks on any of
    /// them.
    /// </summary>
    public class EventRewardsRankRewardViewParams : ViewParamsBase
    {
        public EventModelSource EventModelSource;
        public EventReward Reward;

        public WidgetPool<LeagueRewardItem> ItemWidgetsPool;
        public ViewPool<EventRewardsRewardBlockView> RewardBlockViewsPool;

        public LeagueEntityIconWidget IconWidget;
        public NScrollView ScrollView;

        public EventRewardsRankRewardViewParams(
            EventModelSource eventModelSource,
            EventReward reward,
            WidgetPool<LeagueRewardItem> itemWidgetsPool,
            ViewPool<EventRewardsRewardBlockView> rewardBlockViewsPool,
            LeagueEntityIconWidget iconWidget,
            NScrollView scrollView)
        {
            EventModelSource = eventModelSource;
            Reward = reward;
            ItemWidgetsPool = itemWidgetsPool;
            RewardBlockViewsPool = rewardBlockViewsPool;
            IconWidget = iconWidget;
            ScrollView = scrollView;
        }
    }
}
