/*
 * Holds the inputs for one milestone reward view: the event source, the milestone's index and the
 * milestone itself, the milestone before it, the league id, and the item widget pool, reward block
 * view pool and scroll view supplied by whoever creates the view.
 */
namespace UI.NScreens.EventsScreen
{
	using static Client.Wrappers.ClientEventsStore;
	using QUATELOR.Common.BaseMVVM;
	using QUATELOR.Common.Pools;
	using QUATELOR.Widgets;
	using SA.Shared.Logic.Parameters;
	using UI.NScreens.LeagueRewardSubScreen;

	public class EventRewardsMilestoneRewardViewParams : ViewParamsBase
	{
		public EventModelSource EventModelSource;
		public int MilestoneIndex;
		public EventMilestone Milestone;
		/// <summary>
		/// Null for the first milestone. The view model then counts progress from 0 points and
		/// treats the milestone as in progress until it is complete.
		/// </summary>
		public EventMilestone PreviousMilestone;
		public int LeagueId;
		
		public WidgetPool<LeagueRewardItem> ItemWidgetsPool;
		public ViewPool<EventRewardsRewardBlockView> RewardBlockViewsPool;
		public NScrollView ScrollView;

		public EventRewardsMilestoneRewardViewParams(
			EventModelSource eventModelSource,
			int milestoneIndex,
			EventMilestone milestone,
			EventMilestone previousMilestone, 
			int leagueId, 
			WidgetPool<LeagueRewardItem> itemWidgetsPool,
			ViewPool<EventRewardsRewardBlockView> rewardBlockViewsPool,
			NScrollView scrollView)
		{
			EventModelSource = eventModelSource;
			MilestoneIndex = milestoneIndex;
			Milestone = milestone;
			PreviousMilestone = previousMilestone;
			LeagueId = leagueId;
			ItemWidgetsPool = itemWidgetsPool;
			RewardBlockViewsPool = rewardBlockViewsPool;
			ScrollView = scrollView;
		}
	}
}
