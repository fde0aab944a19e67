/*
 * Supplies EventInfoView with the params for its sub-views and decides which state and league to
 * open with, based on the event model source held in ViewParams. LoadRatings asks the events store
 * for the player's ratings or the top ratings. When the source raises its refresh event, it is
 * re-published as OnRatingsLoaded, which the view uses to reveal the ratings. SelectedLeagueId
 * lives here and is copied into the rewards params by SetLeagueId.
 */
using System.Linq;
using Client.Monitors;
using Client.Wrappers;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Parameters;
using UI.NScreens.LeagueScreen.Model;

namespace UI.NScreens.EventsScreen
{
    public class EventInfoViewModel : ViewModelBase<EventInfoViewParams, EventsEventsMonitor>
    {
        public EventTrigger OnRatingsLoaded = new EventTrigger();

        public EventRewardsViewParams RewardsViewParams { get { return ViewParams.RewardsViewParams; } }
        public EventRatingsViewParams RatingsViewParams { get { return ViewParams.RatingsViewParams; } }

        public int SelectedLeagueId { get; private set; }

        /// <summary>
        /// Both properties mirror the source's IsCurrent, so ratings can be shown only for the
        /// running event.
        /// </summary>
        public bool CanShowRatings { get { return EventModelSource.IsCurrent; } }
        public bool IsCurrent { get { return EventModelSource.IsCurrent; } }
        public bool IsCorporate { get { return EventModelSource.IsCorporate; } }

        /// <summary>
        /// Resolves the Default state by checking in order. A past event gives Rewards. A running
        /// event in the Blue league, or with league id 0, gives Rewards. A running event with no
        /// milestone table, or with no milestones for SelectedLeagueId, gives Ratings. Anything
        /// else gives Rewards. Because it reads SelectedLeagueId, SetLeagueId has to run first, as
        /// SetState does.
        /// </summary>
        public EventInfoViewParams.State DefaultState
        {
            get
            {
                if(!EventModelSource.IsCurrent)
                {
                    return EventInfoViewParams.State.Rewards;
                }

                if(EventModelSource.LeagueId == LeagueSettings.LeagueLevelToId(LeagueLevel.Blue)
                    || EventModelSource.LeagueId == 0)
                {
                    return EventInfoViewParams.State.Rewards;
                }

                var milestones = EventModelSource.Params.Milestones;

                if(milestones == null)
                {
                    return EventInfoViewParams.State.Ratings;
                }

                var leagueParams = milestones.FirstOrDefault(m => m.LeagueId == SelectedLeagueId);

                if(leagueParams == null || leagueParams.Milestones == null
                    || leagueParams.Milestones.Length == 0)
                {
                    return EventInfoViewParams.State.Ratings;
                }

                return EventInfoViewParams.State.Rewards;
            }
        }

        /// <summary>
        /// A running event uses the source's own league. A past event uses the corporation or user
        /// league params, depending on IsCorporate, and falls back to the Bronze id when those are
        /// null.
        /// </summary>
        public int DefaultSelectedLeagueId
        {
            get
            {
                if(EventModelSource.IsCurrent)
                {
                    return EventModelSource.LeagueId;
                }

                var leagueParam = (IsCorporate ? Model.LeagueStore.CorporationLeagueParams : Model.LeagueStore.UserLeagueParams);

                if(leagueParam == null)
                {
                    return LeagueSettings.LeagueLevelToId(LeagueLevel.Bronze);
                }

                return leagueParam.Id;
            }
        }

        /// <summary>
        /// Default is mapped to Mine and written back, so the view params and the ratings params
        /// agree on which list is shown. The store call only starts the load; completion comes back
        /// through OnRatingsRefreshed and RatingsRefreshed.
        /// </summary>
        public void LoadRatings(EventRatingsViewParams.RatingsShown shownRatings)
        {
            if(shownRatings == EventRatingsViewParams.RatingsShown.Default)
            {
                shownRatings = EventRatingsViewParams.RatingsShown.Mine;
            }

            ViewParams.ShownRatings = shownRatings;
            RatingsViewParams.Setup(shownRatings);

            if(ViewParams.ShownRatings == EventRatingsViewParams.RatingsShown.Mine)
            {
                Model.EventsStore.LoadMyRatings(ViewParams.EventModelSource);
            }
            else if(ViewParams.ShownRatings == EventRatingsViewParams.RatingsShown.Top)
            {
                Model.EventsStore.LoadTopRatings(EventModelSource);
            }
        }

        private ClientEventsStore.EventModelSource EventModelSource { get { return ViewParams.EventModelSource; } }

        /// <summary>
        /// Sets the league here and in the rewards params, so the next rewards activation shows
        /// that league.
        /// </summary>
        public void SetLeagueId(int leagueId)
        {
            SelectedLeagueId = leagueId;
            RewardsViewParams.Setup(leagueId);
        }

        protected override void OnActivated()
        {
            RatingsViewParams.Activate(EventModelSource);
            RewardsViewParams.Activate(EventModelSource);
        }

        protected override void Subscribe()
        {
            ViewParams.EventModelSource.OnRatingsRefreshed += RatingsRefreshed;
            ViewParams.EventModelSource.OnDeactivated += EventModelSourceDeactivated;
        }

        protected override void Unsubscribe()
        {
            var eventModelSource = ViewParams.EventModelSource;
            if(eventModelSource != null)
            {
                ViewParams.EventModelSource.OnRatingsRefreshed -= RatingsRefreshed;
                ViewParams.EventModelSource.OnDeactivated -= EventModelSourceDeactivated;
            }
        }

        /// <summary>
        /// Once the source deactivates, its rating refreshes are no longer forwarded to the view.
        /// </summary>
        private void EventModelSourceDeactivated(ClientEventsStore.EventModelSource eventModelSource)
        {
            eventModelSource.OnRatingsRefreshed -= RatingsRefreshed;
        }

        private void RatingsRefreshed()
        {
            OnRatingsLoaded.Publish();
        }
    }
}
