/*
 * Switches an event panel between a rewards sub-view and a ratings sub-view, with a loader widget
 * shown while ratings load. Every change of content goes through SetState, which records the
 * wanted state in ViewParams and hides whichever sub-view is showing. The flag
 * _readyToShowNextContent blocks new transitions while a sub-view is still hiding. When that
 * sub-view reports OnHidden, OnSubViewHidden reopens the flag and shows the content for the
 * recorded state. Ratings appear only once the view model's OnRatingsLoaded has fired and no hide
 * is still pending.
 */
using System;
using Assets.Scripts.QUATELOR.Common.ViewComponents;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.NAnimation.AnimationWidgets;
using UI.NScreens.LeagueScreen.Model;

namespace UI.NScreens.EventsScreen
{
    public class EventInfoView : ViewBase<EventInfoViewModel, EventInfoViewParams>, IShowHideViewComponentMaster
    {
        public EventTrigger OnChangeToRatingsButtonClicked = new EventTrigger();

        [UnityEngine.SerializeField]
        private EventRewardsView _rewardsView;

        [UnityEngine.SerializeField]
        private EventRatingsView _ratingsView;

        [UnityEngine.SerializeField]
        private AlphaShowHideAnimationWidget _loaderShowHideWidget;

        private bool _readyToShowNextContent;
        private bool _readyToShowRatings;

        public EventInfoViewParams.State ActiveState { get { return ViewParams.ActiveState; } }

        /// <summary>
        /// Any state other than Ratings, including Default, flips to Ratings. If SetState refuses
        /// because a hide is pending, ActiveState has not been touched, so the current state is
        /// returned. For example, calling this mid-transition from Rewards returns Rewards.
        /// </summary>
        public EventInfoViewParams.State ToggleState(bool instantly = false)
        {
            var newState = (ViewParams.ActiveState == EventInfoViewParams.State.Ratings
                               ? EventInfoViewParams.State.Rewards
                               : EventInfoViewParams.State.Ratings);

            var result = SetState(newState, instantly);

            return result ? newState : ViewParams.ActiveState;
        }

        /// <summary>
        /// Picking a league only re-shows rewards, with animation, and only for a past event whose
        /// selected league actually changes. Inactive views and current events ignore it.
        /// </summary>
        public void SelectLeague(LeagueLevel leagueLevel)
        {
            if(!IsActive) return;

            var leagueId = LeagueSettings.LeagueLevelToId(leagueLevel);

            if(leagueId == ViewModel.SelectedLeagueId) return;
            if(ViewModel.IsCurrent) return;

            SetState(EventInfoViewParams.State.Rewards, leagueId, false);
        }

        /// <summary>
        /// Passing the view model's default league means a plain state change also resets any
        /// league chosen through SelectLeague.
        /// </summary>
        public bool SetState(EventInfoViewParams.State state, bool instantly)
        {
            return SetState(state, ViewModel.DefaultSelectedLeagueId, instantly);
        }

        /// <summary>
        /// Returns false only when a previous hide is still running, and it returns before any
        /// state is changed. When a sub-view is visible and instantly is false, the new content is
        /// not activated here; it appears later from OnSubViewHidden or RatingsLoaded.
        /// </summary>
        public bool SetState(EventInfoViewParams.State state, int leagueId, bool instantly)
        {
            if(!_readyToShowNextContent) return false;

            // The league must be set first because DefaultState reads SelectedLeagueId when it
            // resolves Default.
            ViewModel.SetLeagueId(leagueId);

            if(state == EventInfoViewParams.State.Default) state = ViewModel.DefaultState;
            // Ratings exist only for the running event, so a request for them on a past event
            // falls back to Rewards.
            if(!ViewModel.CanShowRatings && state == EventInfoViewParams.State.Ratings)
                state = EventInfoViewParams.State.Rewards;

            ViewParams.ActiveState = state;
            
            // This is captured before any Deactivate call, and it decides whether the flag must
            // wait for an OnHidden callback.
            var waitCurrent = _ratingsView.IsActive || _rewardsView.IsActive;

            switch(state)
            {
                case EventInfoViewParams.State.Rewards:
                    if(instantly)
                    {
                        // Everything is torn down with no animation, so there is nothing to wait
                        // for and the flag stays open.
                        _readyToShowNextContent = true;

                        _loaderShowHideWidget.Hide();
                        _loaderShowHideWidget.FinishAnimation(true);

                        _ratingsView.Deactivate(true);
                        _rewardsView.Deactivate(true);

                        _rewardsView.Activate(ViewModel.RewardsViewParams, true);
                    }
                    else
                    {
                        _loaderShowHideWidget.Hide();

                        // If a sub-view is visible, the flag closes until its OnHidden arrives.
                        // For example, with ratings visible, the ratings view hides first, and
                        // OnSubViewHidden then activates rewards.
                        _readyToShowNextContent = !waitCurrent;

                        if(_ratingsView.IsActive)
                        {
                            _ratingsView.Deactivate(false);
                        }
                        else if(_rewardsView.IsActive)
                        {
                            // Rewards are already visible, so they are hidden and re-activated
                            // from OnSubViewHidden; this shows params that were just changed by
                            // SetLeagueId.
                            _rewardsView.Deactivate(false);
                        }
                        else
                        {
                            _rewardsView.Activate(ViewModel.RewardsViewParams, false);
                        }
                    }
                    break;

                case EventInfoViewParams.State.Ratings:
                    // The load is requested before the transition, so RatingsLoaded may arrive
                    // during or after the hide; either way ShowRatings runs only once the flag is
                    // open.
                    ViewModel.LoadRatings(ViewParams.ShownRatings);
                    if(instantly)
                    {
                        _readyToShowNextContent = true;

                        // The loader stays up until ShowRatings hides it, which happens when the
                        // data arrives.
                        _loaderShowHideWidget.Show();
                        _loaderShowHideWidget.FinishAnimation(true);

                        _rewardsView.Deactivate(true);
                    }
                    else
                    {
                        _loaderShowHideWidget.Show();

                        _readyToShowNextContent = !waitCurrent;

                        // Unlike Rewards, there is no branch that activates ratings here; they
                        // only appear through ShowRatings.
                        if(_rewardsView.IsActive)
                        {
                            _rewardsView.Deactivate(false);
                        }
                        else if(_ratingsView.IsActive)
                        {
                            _ratingsView.Deactivate(false);
                        }
                    }
                    break;

                default:
                    throw new ArgumentOutOfRangeException("state", state, null);
            }

            return true;
        }

        protected override void OnInitialized()
        {
            _rewardsView.Initialize();
            _ratingsView.Initialize();
        }

        protected override void OnDeinitialized()
        {
            _rewardsView.Deinitialize();
            _ratingsView.Deinitialize();
        }

        /// <summary>
        /// No sub-view can be mid-hide on activation, so the flag is opened to keep SetState from
        /// refusing the restore of the stored state.
        /// </summary>
        protected override void OnActivated(bool instantly)
        {
            _readyToShowNextContent = true;

            SetState(ViewParams.ActiveState, instantly);
        }

        protected override void OnDeactivated(bool instantly)
        {
            _rewardsView.Deactivate(instantly);
            _ratingsView.Deactivate(instantly);

            // Resetting to Default makes the next LoadRatings fall back to the player's own
            // ratings.
            ViewParams.ShownRatings = EventRatingsViewParams.RatingsShown.Default;
        }

        protected override void Subscribe()
        {
            ViewModel.OnRatingsLoaded.Subscribe(RatingsLoaded);

            _rewardsView.OnChangeToRatingsButtonClicked.Subscribe(ChangeToRatingsButtonClicked);
            _rewardsView.OnHidden.Subscribe(OnSubViewHidden);

            _ratingsView.OnMyRatingsRequested.Subscribe(WantingToLoadMyRatings);
            _ratingsView.OnTopRatingsRequested.Subscribe(WantingToLoadTopRatings);
            _ratingsView.OnHidden.Subscribe(OnSubViewHidden);
        }

        protected override void Unsubscribe()
        {
            ViewModel.OnRatingsLoaded.Del(RatingsLoaded);

            _rewardsView.OnChangeToRatingsButtonClicked.Del(ChangeToRatingsButtonClicked);
            _rewardsView.OnHidden.Del(OnSubViewHidden);

            _ratingsView.OnMyRatingsRequested.Del(WantingToLoadMyRatings);
            _ratingsView.OnTopRatingsRequested.Del(WantingToLoadTopRatings);
            _ratingsView.OnHidden.Del(OnSubViewHidden);
        }

        /// <summary>
        /// Fired by the ratings view's buttons. The choice is stored before entering Ratings state,
        /// so LoadRatings fetches that list and the current ratings view hides and is shown again
        /// with it.
        /// </summary>
        private void WantingToLoadMyRatings()
        {
            ViewParams.ShownRatings = EventRatingsViewParams.RatingsShown.Mine;
            SetState(EventInfoViewParams.State.Ratings, false);
        }

        private void WantingToLoadTopRatings()
        {
            ViewParams.ShownRatings = EventRatingsViewParams.RatingsShown.Top;
            SetState(EventInfoViewParams.State.Ratings, false);
        }

        // Rewards View.
        private void ChangeToRatingsButtonClicked()
        {
            // The rewards button is only forwarded to outside listeners; this view does not change
            // its own state in response.
            OnChangeToRatingsButtonClicked.Publish();
        }

        /// <summary>
        /// Both sub-views call this when their hide finishes. It reopens the flag and shows what
        /// ActiveState asks for. Ratings also wait for _readyToShowRatings, which RatingsLoaded
        /// sets.
        /// </summary>
        private void OnSubViewHidden()
        {
            _readyToShowNextContent = true;

            switch(ViewParams.ActiveState)
            {
                case EventInfoViewParams.State.Rewards:
                    if(!_rewardsView.IsActive)
                    {
                        _rewardsView.Activate(ViewModel.RewardsViewParams, false);
                    }
                    break;

                case EventInfoViewParams.State.Ratings:
                    if(_readyToShowRatings && !_ratingsView.IsActive)
                    {
                        ShowRatings();
                    }
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        // Ratings View.
        private void RatingsLoaded()
        {
            // If a hide is still pending, this records the arrival so OnSubViewHidden can show the
            // ratings later.
            _readyToShowRatings = true;

            if(_readyToShowNextContent && ViewParams.ActiveState == EventInfoViewParams.State.Ratings)
            {
                ShowRatings();
            }
        }

        private void ShowRatings()
        {
            // A load can finish after this view was deactivated, so the guard stops the sub-view
            // from being activated on a hidden panel.
            if(!IsActive) return;

            _loaderShowHideWidget.Hide();

            _ratingsView.Activate(ViewModel.RatingsViewParams, false);
        }

        /// <summary>
        /// The three master callbacks are required by IShowHideViewComponentMaster and do nothing
        /// here.
        /// </summary>
        public void OnShowStarting()
        {
        }

        public void OnShowFinished()
        {
        }

        public void OnHideFinished()
        {
        }
    }
}
