/*
 * View for a rank-range reward row. On activation it writes a localized place label, shows the
 * player's marker when the range holds the player's place, and moves the shared icon widget into
 * that marker. It exposes its params' pools and scroll view, together with the view model's reward
 * blocks, through IRewardBlockMasterView. While subscribed it listens for ranking changes.
 */
namespace UI.NScreens.EventsScreen
{
	using QUATELOR.Common.BaseMVVM;
	using QUATELOR.Common.Pools;
	using QUATELOR.Localization;
	using QUATELOR.Widgets;
	using UI.NScreens.LeagueRewardSubScreen;
	using UnityEngine;

	public class EventRewardsRankRewardView : ViewBase<EventRewardsRankRewardViewModel, EventRewardsRankRewardViewParams>, IRewardBlockMasterView
	{
		[SerializeField] private UILabel _label;
		[SerializeField] private GameObject _isMineStateContainerGameObject;

		[SerializeField] private UIWidget _isMineIconContainer;

		public SizePositionAnimatedFollowWidgetComponent FollowWidget;

		public NScrollView ScrollView => ViewParams.ScrollView;
		
		public ViewPool<EventRewardsRewardBlockView> RewardBlockViewsPool => ViewParams.RewardBlockViewsPool;

		public WidgetPool<LeagueRewardItem> ItemWidgetsPool => ViewParams.ItemWidgetsPool;
		
		public System.Collections.Generic.List<RewardBlockMasterViewComponent.RewardBlockParams> RewardBlocks => ViewModel.RewardBlocks;

		public bool IsMyPlace => ViewModel.IsMine;

		protected override void OnActivated(bool instantly)
		{
			// For places 4 to 10 the label reads "4 - 10 " followed by the localized place text;
			// when both ends are the same, only one number is shown.
			string text = ViewModel.PlaceFrom + " ";
			if (ViewModel.PlaceFrom != ViewModel.PlaceTo)
			{
				text += "- " + ViewModel.PlaceTo + " ";
			}
			
			text += NLocaleSystem.GetString("common_placerating");
			_label.text = text;
			
			_isMineStateContainerGameObject.SetActive(ViewModel.IsMine);
			if (ViewModel.IsMine)
			{
				// The shared icon widget is re-parented and anchored into this row's marker
				// container, so it is moved here rather than copied.
				UIWidget widget = ViewParams.IconWidget.Widget;
				Transform parentTransform = _isMineIconContainer.cachedTransform;
				widget.cachedTransform.SetParent(parentTransform);
				widget.SetAnchor(_isMineIconContainer.gameObject); 
			}
			
			RefreshRanking();
		}

		protected override void Subscribe()
		{
			ViewModel.OnRankingChanged.Subscribe(RankingChanged);
		}

		protected override void Unsubscribe()
		{
			ViewModel.OnRankingChanged.Del(RankingChanged);
		}

		private void RefreshRanking()
		{
		}

		private void RankingChanged()
		{
			RefreshRanking();
		}
	}
}
