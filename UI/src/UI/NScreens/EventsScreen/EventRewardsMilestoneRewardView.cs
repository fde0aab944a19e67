/*
 * Shows one event milestone block: the points earned and the points required, labels localized for
 * the event type, the league chest texture, and colours and state objects that follow the
 * milestone's state. Refresh does all of this work. It runs once on activation and again whenever
 * the ViewModel publishes OnRankingChanged, which it raises after the EventModelSource reports a
 * ranking change. Each time, it reads CurrentState, the points and the league data from the
 * ViewModel and writes them into the serialized widgets. The pools, scroll view and reward blocks
 * are not held here; they are read from the params and the ViewModel.
 */
namespace UI.NScreens.EventsScreen
{
	using System;
	using System.Collections.Generic;
	using UI.NScreens.LeagueRewardSubScreen;
	using Assets.Scripts.UI.NWidgets.V2.WidgetRatingListItem.ContextMenuOptions;
	using Helpers;
	using QUATELOR.Common;
	using QUATELOR.Common.BaseMVVM;
	using QUATELOR.Common.Helpers;
	using QUATELOR.Common.Pools;
	using QUATELOR.Localization;
	using QUATELOR.Widgets;
	using QUATELOR.Widgets.Tables;
	using NWidgets.V2;
	using UI.NScreens.LeagueScreen.Model;
	using UnityEngine;

	/// <summary>
	/// The pool, scroll view and reward-block properties only forward to ViewParams or ViewModel.
	/// The pools and scroll view belong to whoever built the params, and RewardBlocks is refilled
	/// by the ViewModel on each of its activations.
	/// </summary>
	public class EventRewardsMilestoneRewardView : ViewBase<EventRewardsMilestoneRewardViewModel, EventRewardsMilestoneRewardViewParams>, IRewardBlockMasterView
	{
		[SerializeField] private UILabel _pointsAcquiredLabel;
		[SerializeField] private UILabel _pointsRequiredLabel;
		
		[SerializeField] private NWidgetTextureLoader _chestTextureLoader;
		/// <summary>
		/// This loader receives the chest texture only in the IsFuture state, which is when the
		/// main chest loader is hidden.
		/// </summary>
		[SerializeField] private NWidgetTextureLoader _chestFuruteTextureLoader;
		
		/// <summary>
		/// After Refresh, exactly one of these four objects is active, the one matching
		/// CurrentState.
		/// </summary>
		[SerializeField] private GameObject _completeStateGameObject;
		[SerializeField] private GameObject _inProgressStateGameObject;
		[SerializeField] private GameObject _notStartedStateGameObject;
		[SerializeField] private GameObject _isFutureStateGameObject;
		
		public SizePositionAnimatedFollowWidgetComponent FollowWidget;

		[SerializeField]
		private UILabel _milestoneAcquiredLabel;

		[SerializeField] private UILabel _milestoneGoalLabel;
		[SerializeField] private NWidgetLabelCustomFont _milestoneRequirementLabel;
		[SerializeField] private NTable _milestoneLevelTable;
		[SerializeField] private UILabel _milestoneLevelLabel;
		[SerializeField] private WidgetRomanNumbers _milestoneLevelWidget;
		[SerializeField] private UISprite _gradientSprite;
		[SerializeField] private UISprite _arrowSprite;
		[SerializeField] private UIProgressBar _progressBar;
		
		/// <summary>
		/// These are only defaults, and values set in the Inspector replace them. In the Complete
		/// state this colour replaces the league text colour for the level numeral and label.
		/// </summary>
		[SerializeField] private Color _milestoneLevelCompletedColor = new Color(0f, 0.835f, 0.353f, 1f);
		[SerializeField] private Color _gradientCompletedColor = new Color(0.125f, 1f, 0.035f, 0.3f);
		[SerializeField] private Color _gradientInProgressColor = new Color(0f, 0.447f, 1f, 0.5f);
		/// <summary>
		/// This colour is fully transparent and is used for both NotStarted and IsFuture, so the
		/// gradient disappears in those states.
		/// </summary>
		[SerializeField] private Color _gradientNotStartedColor = new Color(0f, 0.0f, 0f, 0f);
		[SerializeField] private Color _arrowCompletedColor= new Color(0.071f, 1f, 0f, 0.6f);
		[SerializeField] private Color _arrowInProgressColor= new Color(0.608f, 0.757f, 1f, 0.6f);
		/// <summary>
		/// By default this matches _arrowInProgressColor, so unless the Inspector changes it,
		/// NotStarted and InProgress differ only in the gradient and the state objects.
		/// </summary>
		[SerializeField] private Color _arrowNotStartedColor= new Color(0.608f, 0.757f, 1f, 0.6f);

		public ViewPool<EventRewardsRewardBlockView> RewardBlockViewsPool => ViewParams.RewardBlockViewsPool;

		public WidgetPool<LeagueRewardItem> ItemWidgetsPool => ViewParams.ItemWidgetsPool;

		public List<RewardBlockMasterViewComponent.RewardBlockParams> RewardBlocks => ViewModel.RewardBlocks;

		public NScrollView ScrollView => ViewParams.ScrollView;
		
		public EventRewardsMilestoneRewardViewModel.State State => ViewModel.CurrentState;

		protected override void OnActivated(bool instantly)
		{
			Refresh();
		}

		/// <summary>
		/// Rebuilds all text, colours and state objects from the ViewModel. It runs on activation
		/// and again on every ranking change.
		/// </summary>
		private void Refresh()
		{
			// The event type is put into each locale key below. For example, a type T gives
			// events_T_points, and a shared key is passed as the second argument.
			var eventParams = ViewParams.EventModelSource.Params;
			var eventType = eventParams.Type;
			
			// Set text
			var keyPoints = $"events_{eventType}_points";
			_milestoneGoalLabel.text = NLocaleSystem.GetStringOrDefault(keyPoints, "common_havepoints");
			
			var keyRequirePoints = $"events_{eventType}_requiremorepoints";
			var requiremorepoints = NLocaleSystem.GetStringOrDefault(keyRequirePoints, "events_requiremorepoints");
			_milestoneRequirementLabel.SetText(requiremorepoints);
			
			var keyAcquired = $"events_{eventType}_acquiredpoints";
			_milestoneAcquiredLabel.text = NLocaleSystem.GetStringOrDefault(keyAcquired, "events_acquiredpoints");
			
			// Acquired points are a long and required points an int, so they go through different
			// format helpers.
			_pointsAcquiredLabel.text = ValueFormatHelper.ApplyFormatLong(ViewModel.PointsAcquired, NFormatHelperEnums.ValueFormatLong.Power);
			_pointsRequiredLabel.text = ValueFormatHelper.ApplyFormatInt(ViewModel.PointsRequired, NFormatHelperEnums.ValueFormatLong.Power);
			
			// Set color
			var milestoneLevelColor = ViewModel.LeagueColors.Text;
			
			// Both colours start clear, but every switch case that returns normally assigns them,
			// so clear never reaches the sprites.
			var gradientColor = Color.clear;
			var arrowColor = Color.clear;
			
			// Texture
			string imageName = CommonUIHelpers.GetIconChest(ViewModel.LeagueParams, false, CommonUIHelpers.SizeChart.L);
			// The main loader gets the texture in every state, even the ones where its object is
			// deactivated further down.
			_chestTextureLoader.LoadTexture(imageName);
			
			// The main chest is hidden in the Complete and IsFuture states. In the IsFuture state
			// the chest texture loads into the future loader instead.
			bool isChestFutureActive = true;
			
			// CurrentState is a computed property, so each comparison here and below evaluates it
			// again from the live points.
			switch (ViewModel.CurrentState)
			{
				case EventRewardsMilestoneRewardViewModel.State.IsFuture:
					_chestFuruteTextureLoader.LoadTexture(imageName);
					
					gradientColor = _gradientNotStartedColor;
					arrowColor = _arrowNotStartedColor;
					
					isChestFutureActive = false;
					break;
				case EventRewardsMilestoneRewardViewModel.State.Complete:
					milestoneLevelColor = _milestoneLevelCompletedColor;
					
					gradientColor = _gradientCompletedColor;
					arrowColor = _arrowCompletedColor;
					
					isChestFutureActive = false;
					break;
				case EventRewardsMilestoneRewardViewModel.State.InProgress:
					gradientColor = _gradientInProgressColor;
					arrowColor = _arrowInProgressColor;

					// The progress bar is only updated in the InProgress state. In other states it
					// keeps whatever value was last set.
					_progressBar.Set(ViewModel.ProgressMade, true);
					
					break;
				case EventRewardsMilestoneRewardViewModel.State.NotStarted:
					gradientColor = _gradientNotStartedColor;
					arrowColor = _arrowNotStartedColor;
					break;
				default:
					// The Unknown state lands here and throws. CurrentState never returns Unknown.
					throw new ArgumentOutOfRangeException();
			}
			
			_chestTextureLoader.gameObject.SetActive(isChestFutureActive);
			
			_completeStateGameObject.SetActive(ViewModel.CurrentState == EventRewardsMilestoneRewardViewModel.State.Complete);
			_inProgressStateGameObject.SetActive(ViewModel.CurrentState == EventRewardsMilestoneRewardViewModel.State.InProgress);
			_notStartedStateGameObject.SetActive(ViewModel.CurrentState == EventRewardsMilestoneRewardViewModel.State.NotStarted);
			_isFutureStateGameObject.SetActive(ViewModel.CurrentState == EventRewardsMilestoneRewardViewModel.State.IsFuture);
			
			// MilestoneIndex starts at zero, but the level shown starts at one, so index 0 appears
			// as level I.
			_milestoneLevelWidget.Setup(ViewModel.MilestoneIndex + 1, milestoneLevelColor);
			_milestoneLevelLabel.color = milestoneLevelColor;
			// The table is laid out again after the numeral and the label colour change, so its
			// layout matches the new level.
			_milestoneLevelTable.Reposition();
			
			_gradientSprite.color = gradientColor;
			_arrowSprite.color = arrowColor;
		}

		/// <summary>
		/// Subscribe and Unsubscribe must stay paired. Otherwise a deactivated view would keep
		/// running Refresh on ranking changes.
		/// </summary>
		protected override void Subscribe()
		{
			ViewModel.OnRankingChanged.Subscribe(RankingChanged);
		}

		protected override void Unsubscribe()
		{
			ViewModel.OnRankingChanged.Del(RankingChanged);
		}

		/// <summary>
		/// This is the end of the chain that starts at EventModelSource.OnRankingChanged and passes
		/// through the ViewModel's trigger. Each ranking update rebuilds the whole block.
		/// </summary>
		private void RankingChanged()
		{
			Refresh();
		}
	}
}
