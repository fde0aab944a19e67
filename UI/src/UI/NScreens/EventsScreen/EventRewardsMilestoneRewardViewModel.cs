/*
 * View model for one milestone of an event's reward track. It classifies the milestone against the
 * player's current points, computes progress from the previous milestone's threshold and resolves
 * league parameters and colours by league id. On activation it collects the milestone's rewards
 * into a single reward block. While subscribed, it forwards the event source's ranking changes to
 * its own OnRankingChanged trigger.
 */
namespace UI.NScreens.EventsScreen
{
	using System.Collections.Generic;
	using Client.ModelsProviders;
	using static Client.Wrappers.ClientEventsStore;
	using UI.NScreens.LeagueRewardSubScreen.Model;
	using QUATELOR.Common.BaseMVVM;
	using SA.Shared.Logic.Parameters;
	using SA.Shared.Logic.Storable.Planet;
	using UI.NScreens.LeagueScreen.Model;
	using UnityEngine;

	public class EventRewardsMilestoneRewardViewModel : ViewModelBase<EventRewardsMilestoneRewardViewParams, UserModelProvider>
	{
		public enum State
		{
			Unknown,
			Complete,
			InProgress,
			NotStarted,
			IsFuture,
		}
		
		public readonly List<RewardBlockMasterViewComponent.RewardBlockParams> RewardBlocks = new List<RewardBlockMasterViewComponent.RewardBlockParams>();
		
		public EventTrigger OnRankingChanged = new EventTrigger();
		
		public int MilestoneIndex => ViewParams.MilestoneIndex;
		
		/// <summary>
		/// An event that is not current gives IsFuture before points are checked. For example, with
		/// a previous milestone of 100, a required 250 and 150 points acquired, the result is
		/// InProgress; with 80 acquired it is NotStarted; with 250 or more it is Complete. Having
		/// no previous milestone always yields InProgress once the milestone is not complete.
		/// </summary>
		public State CurrentState
		{
			get
			{
				if (!IsCurrent)
				{
					return State.IsFuture;
				}

				if (IsComplete)
				{
					return State.Complete;
				}
					
				if (ViewParams.PreviousMilestone == null || ViewParams.PreviousMilestone.PointsCount <= PointsAcquired)
				{
					return State.InProgress;
				}
				return State.NotStarted;
			}
		}
		
		public int LeagueId => ViewParams.LeagueId;
		
		public SA.Shared.Logic.Parameters.LeagueParam LeagueParams { get; private set; }
		
		public LeagueSettings.LeagueColors LeagueColors { get; private set; }
		
		public bool IsComplete => PointsAcquired >= PointsRequired;
		/// <summary>
		/// Points count only while the event is current; otherwise they read as 0.
		/// </summary>
		public long PointsAcquired => EventModelSource.IsCurrent ? EventModelSource.RankingInfo.Points : 0;
		
		public int PointsRequired => Milestone.PointsCount;

		public int PointsPrevious => ViewParams.PreviousMilestone != null ? ViewParams.PreviousMilestone.PointsCount : 0;
		
		/// <summary>
		/// Progress within this milestone's band, for example (150 − 100) / (250 − 100) ≈ 0.33.
		/// This is float division, so equal thresholds give an infinite or NaN result rather than
		/// an exception.
		/// </summary>
		public float ProgressMade => (float)(PointsAcquired - PointsPrevious) / (PointsRequired - PointsPrevious);
		
		public bool IsCurrent => EventModelSource.IsCurrent;
		public bool IsCorporate => EventModelSource.IsCorporate;
		private EventMilestone Milestone => ViewParams.Milestone;
		private EventModelSource EventModelSource => ViewParams.EventModelSource;

		protected override void OnInitialized()
		{
		}

		protected override void OnActivated()
		{
			var leagues = LeaguesParams.Instance;
			// Corporate and personal events look up league parameters in separate tables for the
			// same id.
			LeagueParams = IsCorporate
				? leagues.GetCorporationLeagueParams(LeagueId)
				: leagues.GetUserLeagueParams(LeagueId);

			// Set color
			LeagueColors = LeagueParams != null
				? LeagueSettings.GetLeagueColors(LeagueParams.Id)
				: LeagueSettings.GetLeagueColors(LeagueLevel.Blue);

			// Set items rewards
			RewardBlocks.Clear();
			var items = new List<LeagueItemRewardInfo>();
			// Custom chest rewards are flattened into their individual items; any other reward is
			// added as a single item. All items end up in one block.
			foreach (var itemInfo in Milestone.Reward)
			{
				var customItemInfo = itemInfo as ICustomChestItemInfo;
				if (customItemInfo != null)
				{
					foreach (var item in customItemInfo.Items)
					{
						items.Add(new LeagueItemRewardInfo(item));
					}
				}
				else
				{
					items.Add(new LeagueItemRewardInfo(itemInfo));
				}
			}
			RewardBlocks.Add(new RewardBlockMasterViewComponent.RewardBlockParams(items));
		}

		protected override void Subscribe()
		{
			EventModelSource.OnRankingChanged += RankingChanged;
			EventModelSource.OnDeactivated += EventModelSourceDeactivated;
		}

		protected override void Unsubscribe()
		{
			// The null check lets Unsubscribe run even when the params carry no event source.
			if (EventModelSource != null)
			{
				EventModelSource.OnRankingChanged -= RankingChanged;
				EventModelSource.OnDeactivated -= EventModelSourceDeactivated;
			}
		}

		private void EventModelSourceDeactivated(EventModelSource eventModelSource)
		{
		}

		private void RankingChanged()
		{
			OnRankingChanged.Publish();
		}
	}
}
