/*
 * Gives a rewards view the ranking rewards, the milestone rewards and the league data for one
 * event in one league. The view params supply the event source and the league id. OnActivated
 * resolves the league params and colors, and takes the reward and milestone arrays whose LeagueId
 * matches; each stays null when nothing matches. Points and Rank come from the event's ranking
 * info only while the event is current. HasLeague is set on activation and again when the model
 * reports a change to the league kind the event uses. The Get...ViewParams methods build child
 * params that share this event source.
 */
#region Preamble

using UI.NScreens.EventsScreen;
using UI.NScreens.EventsScreen;
using SA.Shared.Logic.Parameters;

#endregion

namespace UI.NScreens.EventsScreen
{
	using System;
    using System.Linq;
    using Client.Monitors;
	using EventModelSource = Client.Wrappers.ClientEventsStore.EventModelSource;
	using Core.Utilities.Extensions;
	using UI.NScreens.LeagueScreen.Model;
	using QUATELOR.Common.BaseMVVM;
	using QUATELOR.Common.Pools;
    using UI.NScreens.LeagueScreen.Widgets;
    using QUATELOR.Widgets;
	using SA.Shared.Logic.Parameters;
	using SA.Shared.Logic.Storable.Corporations;
	using UI.NScreens.LeagueRewardSubScreen;

	public class EventRewardsViewModel : ViewModelBase<EventRewardsViewParams, EventsEventsMonitor>
	{

		#region  --Properties-------------------------


		public LeagueParam LeagueParams { get; private set; }
		public LeagueSettings.LeagueColors LeagueColors { get; private set; }
		public bool IsCurrent
		{
			get { return this.EventModelSource.IsCurrent; }
		}
		public long Points
		{
			// A non-current event reports 0, and the ternary then never reads RankingInfo; Rank
			// below follows the same rule.
			get { return this.IsCurrent ? this.EventModelSource.RankingInfo.Points : 0; }
		}
		public long Rank
		{
			get { return this.IsCurrent ? this.EventModelSource.RankingInfo.RankPosition : 0; }
		}
		public EventReward[] RankingRewards { get; private set; }
		public EventMilestone[] MilestoneRewards { get; private set; }
		public bool IsCorporate
		{
			get { return this.ViewParams.EventModelSource.Params.Corporate; }
		}
		public bool IsInCoporation
		{
			get { return User.Corporations.InCorporation; }
		}
		public bool HasLeague { get; private set; }



		#region  - Child properties -
		/// <summary>
		/// Client
		/// </summary>
		private EventModelSource EventModelSource
		{
			get { return this.ViewParams.EventModelSource; }
		}
		private EventParams EventParams
		{
			get { return this.EventModelSource.Params; }
		}
		public SA.Shared.Logic.Modules.UserLogic.User User
		{
			get { return this.Model.User; }
		}
		public CorporationFlag CorporationFlag
		{
			get { return this.Model.User.Corporations.Flag; }
		}
		#endregion
		#endregion




		public EventRewardsViewModel()
		{
		}


		/// <summary>
		/// Bundles the milestone, its predecessor and its index with this screen's event source and
		/// the league id from the view params; the pools and the scroll view are handed on as
		/// given.
		/// </summary>
		public EventRewardsMilestoneRewardViewParams GetMilestoneRewardViewParams(int milestoneIndex, EventMilestone milestone, EventMilestone previousMilestone,
			WidgetPool<LeagueRewardItem> itemWidgetsPool,
			ViewPool<EventRewardsRewardBlockView> rewardBlockViewsPool,
			NScrollView scrollView)
		{
			return new EventRewardsMilestoneRewardViewParams(EventModelSource, milestoneIndex, milestone, previousMilestone, ViewParams.LeagueId, itemWidgetsPool, rewardBlockViewsPool, scrollView);
		}
		public EventRewardsRankRewardViewParams GetRankRewardViewParams(EventReward reward,
			WidgetPool<LeagueRewardItem> itemWidgetsPool,
			ViewPool<EventRewardsRewardBlockView> rewardBlockViewsPool,
			LeagueEntityIconWidget iconWidget,
			NScrollView scrollView)
		{
			// Unlike the milestone params, these are not given the league id, only the event
			// source and the reward.
			return new EventRewardsRankRewardViewParams(EventModelSource, reward, itemWidgetsPool, rewardBlockViewsPool, iconWidget, scrollView);
		}

		public void RefreshHasLeague()
		{
			// A corporate event checks the store for a corporation league and any other event
			// checks for a user league; a null params object means HasLeague is false.
			HasLeague = IsCorporate ? Model.LeagueStore.CorporationLeagueParams != null : Model.LeagueStore.UserLeagueParams != null;
		}

		#region  --Lifecycle--------------------------


		protected override void OnActivated()
		{
			RefreshHasLeague();

			var leaguesParams = LeaguesParams.Instance;
			// The league is looked up by the view params' league id in the shared LeaguesParams
			// instance, from the corporation table or the user table according to IsCorporate.
			LeagueParams = IsCorporate ? leaguesParams.GetCorporationLeagueParams(ViewParams.LeagueId) : leaguesParams.GetUserLeagueParams(ViewParams.LeagueId);
		    LeagueColors = LeagueSettings.GetLeagueColors(ViewParams.LeagueId);

			// Reset before the lookup so that rewards from an earlier activation cannot linger
			// when the event has no reward list or none for this league; only the first entry with
			// a matching LeagueId is used.
			this.RankingRewards = null;
			if (this.EventParams.Rewards != null)
			{
				var result = this.EventParams.Rewards.FirstOrDefault(r => r.LeagueId == ViewParams.LeagueId);
				if (result != null)
				{
					this.RankingRewards = result.Rewards;
				}
			}

			// Same reset-then-first-match rule as for the ranking rewards, applied to the
			// milestone entries.
			this.MilestoneRewards = null;
			if (this.EventParams.Milestones != null)
			{
				var result = this.EventParams.Milestones.FirstOrDefault(r => r.LeagueId == ViewParams.LeagueId);
				if (result != null)
				{
					this.MilestoneRewards = result.Milestones;
				}
			}
		}
		protected override void Subscribe()
		{
			// Both handlers stay registered between Subscribe and Unsubscribe, and each one
			// filters by IsCorporate itself.
			Model.OnUserLeagueChanged.Subscribe(UserLeagueChanged);
			Model.OnCorporationLeagueChanged.Subscribe(CorporationLeagueChanged);
		}
		protected override void Unsubscribe()
		{
			Model.OnUserLeagueChanged.Del(UserLeagueChanged);
			Model.OnCorporationLeagueChanged.Del(CorporationLeagueChanged);
		}


		private void UserLeagueChanged(LeagueParam leagueParam)
		{
			// Only a change to the league kind this event uses triggers a refresh; the passed
			// leagueParam is ignored and the store is read again instead.
			if (IsCorporate)
				return;
			RefreshHasLeague();
		}
		private void CorporationLeagueChanged(LeagueParam leagueParam)
		{
			if (!IsCorporate)
				return;
			RefreshHasLeague();
		}
		#endregion
	}
}
