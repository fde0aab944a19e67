/*
 * Extends IViewComponentMaster with what reward blocks need: a pool of block views, a pool of item
 * widgets, the list of block parameters and a scroll view.
 */
using System.Collections.Generic;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.Pools;
using QUATELOR.Widgets;
using UI.NScreens.LeagueRewardSubScreen;

namespace UI.NScreens.EventsScreen
{
    public interface IRewardBlockMasterView : IViewComponentMaster
    {
        ViewPool<EventRewardsRewardBlockView> RewardBlockViewsPool { get; }
        WidgetPool<LeagueRewardItem> ItemWidgetsPool { get; }
        List<RewardBlockMasterViewComponent.RewardBlockParams> RewardBlocks { get; }
        NScrollView ScrollView { get; }
    }
}
