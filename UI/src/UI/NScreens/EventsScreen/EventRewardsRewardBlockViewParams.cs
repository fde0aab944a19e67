/*
 * Holds what one reward block needs. That is the header, whose null or empty value hides the
 * header in the view, the items to show, and the pool their widgets come from and go back to. It
 * also holds the widget whose left and right edges the table is anchored to, and an optional
 * scroll view that the items' drag handlers are pointed at.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.Pools;
using QUATELOR.Widgets;
using UI.NScreens.LeagueRewardSubScreen;
using UI.NScreens.LeagueRewardSubScreen.Model;

namespace UI.NScreens.EventsScreen
{
    public class EventRewardsRewardBlockViewParams : ViewParamsBase
    {
        public string HeaderText;
        public List<LeagueItemRewardInfo> RewardItems;

        public WidgetPool<LeagueRewardItem> ItemWidgetsPool; 
        public UIWidget AnchorWidget;
        public NScrollView ScrollView;

        public EventRewardsRewardBlockViewParams(string headerText, List<LeagueItemRewardInfo> rewardItems, WidgetPool<LeagueRewardItem> itemWidgetsPool, UIWidget anchorWidget, [CanBeNull] NScrollView scrollView = null)
        {
            HeaderText = headerText;
            RewardItems = rewardItems;
            ItemWidgetsPool = itemWidgetsPool;
            AnchorWidget = anchorWidget;
            ScrollView = scrollView;
        }
    }
}
