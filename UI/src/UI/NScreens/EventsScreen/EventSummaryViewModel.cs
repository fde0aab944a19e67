/*
 * Presents one event's summary: countdowns to its start and finish, league data and colours, the
 * power still needed for the next league, and the event ranking. OnActivated copies the event and
 * corporate flags from the view params' event source and fills the event league. It then calls
 * RefreshLeagueParams and selects the user's stored league, or Blue if there is none. Subscribe
 * wires model power and league changes and ranking changes; handlers filter on IsCorporate so only
 * the matching user or corporation change refreshes data. Each refresh publishes an EventTrigger
 * so the view redraws, and the timer getters publish OnExpired once per activation.
 */
namespace UI.NScreens.EventsScreen
{
    using System;
    using Client;
    using Client.Wrappers;
    using Core;
    using QUATELOR.Common.BaseMVVM;
    using SA.Shared.Logic.Modules;
    using SA.Shared.Logic.Parameters;
    using SA.Shared.Logic.Storable.Corporations;
    using SA.Shared.Logic.Transferable;
    using UI.Helpers;
    using UI.NScreens.LeagueScreen.Model;

    public class EventSummaryViewModel : ViewModelBase<EventSummaryViewParams, Client.Monitors.EventsEventsMonitor>
    {
        public EventTrigger OnPowerTillNewLeagueChanged = new EventTrigger();
        public EventTrigger OnLeagueChanged = new EventTrigger();
        public EventTrigger OnSelectedLeagueChanged = new EventTrigger();
        public EventTrigger OnExpired = new EventTrigger();
        public EventTrigger OnRankChanged = new EventTrigger();
        /// <summary>
        /// Latch shared by both timer getters: once either one publishes OnExpired, neither
        /// publishes again until OnActivated resets it.
        /// </summary>
        private bool _isExpired;

        /// <summary>
        /// Negative two seconds in ticks (-2000 ms × 10,000 ticks per ms = -20,000,000 ticks); a
        /// timer counts as expired only once its remaining time is more than two seconds below
        /// zero.
        /// </summary>
        private const long Delay = -2000 * TimeSpan.TicksPerMillisecond;

        public bool IsCurrent { get; private set; }
        public bool IsCorporate { get; private set; }
        public bool IsInCorporation { get { return Model.User.Corporations.InCorporation; } }
        public RankingEntity Ranking { get; private set; }

        public string EventTitleLocale { get { return CommonUIHelpers.GetEventTitle(EventParams.Type); } }

        public string EventArtPath { get { return EventsScreen.EventArtPath(IsCurrent, HasLeague, IsCorporate, EventParams.Type.ToString()); } }

        public LeagueLevel SelectedLeagueLevel { get; private set; }
        public LeagueParam EventLeagueParams { get; private set; }
        public LeagueParam CurrentLeagueParams { get; private set; }
        public LeagueParam NextLeagueParams { get; private set; }
        public LeagueParam SelectedLeagueParams { get; private set; }
        public LeagueSettings.LeagueColors EventLeagueColors { get; private set; }
        public LeagueSettings.LeagueColors CurrentLeagueColors { get; private set; }
        public LeagueSettings.LeagueColors NextLeagueColors { get; private set; }
        public LeagueSettings.LeagueColors SelectedLeagueColors { get; private set; }
        public int LeagueId { get { return EventModelSource.LeagueId; } }
        public long PowerTillNextLeague { get; private set; }

        public TimeSpan TimeTillStart
        {
            get
            {
                // Without an event source the start countdown is a zero span, and no expiry check
                // runs.
                if (EventModelSource == null) return new TimeSpan();

                var diff = EventModelSource.StartTime - MainApplication.Instance.CachedServerTime;
                // Example: start 10:00:00 and server time 10:00:01 gives -1 s (-10,000,000 ticks),
                // which is above Delay, so the value is returned as is. At 10:00:03, -3 s fails
                // the check, so the first such read sets the latch and publishes.
                if (_isExpired || diff.Ticks > Delay)
                {
                    return diff;
                }

                _isExpired = true;
                // The getter has a side effect: reading the property can run OnExpired
                // subscribers, but only on the first read past the threshold.
                OnExpired.Publish();
                return diff;
            }
        }

        public TimeSpan TimeTillFinish
        {
            get
            {
                // Remaining time is start + duration - now; e.g. an event that started an hour ago
                // with a three-hour duration yields two hours.
                var diff = EventModelSource.StartTime - MainApplication.Instance.CachedServerTime + EventModelSource.Duration;

                if (_isExpired || diff.Ticks > Delay)
                {
                    return diff;
                }

                _isExpired = true;
                OnExpired.Publish();
                return diff;
            }
        }

        public SA.Shared.Logic.Modules.UserLogic.User User { get { return Model.User; } }
        public bool IsCorporationMember { get { return User.Corporations.InCorporation; } }
        public CorporationFlag CorporationFlag { get { return User.Corporations.Flag; } }

        public bool HasLeague { get { return CurrentLeagueParams != null; } }
        public bool HasNextLeague { get { return NextLeagueParams != null; } }
        public bool HasSelectedLeague { get { return SelectedLeagueParams != null; } }
        private ClientEventsStore.EventModelSource EventModelSource { get { return ViewParams.EventModelSource; } }
        private EventParams EventParams { get { return EventModelSource.Params; } }

        public LeagueLevel DefaultSelectedLeague
        {
            get
            {
                // With no current league the default selection falls back to Blue.
                var leagueLevel = HasLeague ? LeagueSettings.LeagueIdToLevel(CurrentLeagueParams.Id) : LeagueLevel.Blue;
                return leagueLevel;
            }
        }

        public void SelectLeague(LeagueLevel leagueLevel)
        {
            // None is replaced by Bronze before colours and league parameters are looked up.
            if (leagueLevel == LeagueLevel.None) leagueLevel = LeagueLevel.Bronze;

            SelectedLeagueLevel = leagueLevel;
            SelectedLeagueColors = LeagueSettings.GetLeagueColors(leagueLevel);

            var leaguesParams = LeaguesParams.Instance;
            int leagueId = LeagueSettings.LeagueLevelToId(leagueLevel);
            // Corporate events read the corporation league table and all others the user table,
            // matching how RefreshLeagueParams chooses.
            SelectedLeagueParams = IsCorporate ? leaguesParams.GetCorporationLeagueParams(leagueId) : leaguesParams.GetUserLeagueParams(leagueId);
            OnSelectedLeagueChanged.Publish();
        }

        public void SetSelectionState(bool isSelected)
        {
            // Acts only when the item becomes selected, for an event that is not current and has a
            // league. It then re-selects the current league, replacing any earlier manual choice.
            if (!isSelected || IsCurrent || !HasLeague) return;

            var leagueLevel = LeagueSettings.LeagueIdToLevel(CurrentLeagueParams.Id);
            SelectLeague(leagueLevel);
        }

        protected override void OnActivated()
        {
            // These flags are copied once per activation; only Ranking is later updated, through
            // RankingChanged.
            IsCurrent = EventModelSource.IsCurrent;
            IsCorporate = EventModelSource.IsCorporate;
            Ranking = EventModelSource.RankingInfo;
            _isExpired = false;

            var leaguesParams = LeaguesParams.Instance;
            if (EventModelSource.IsCurrent)
            {
                // For the current event, the league comes from the event's own LeagueId. If no
                // parameters are found, the colours use Blue's id.
                EventLeagueParams = IsCorporate ? leaguesParams.GetCorporationLeagueParams(EventModelSource.LeagueId) : leaguesParams.GetUserLeagueParams(EventModelSource.LeagueId);

                var leagueId = EventLeagueParams != null ? EventLeagueParams.Id : LeagueSettings.LeagueLevelToId(LeagueLevel.Blue);
                EventLeagueColors = LeagueSettings.GetLeagueColors(leagueId);
            }
            else
            {
                EventLeagueParams = null;
                EventLeagueColors = LeagueSettings.GetLeagueColors(LeagueLevel.Blue);
            }

            // RefreshLeagueParams needs IsCurrent and IsCorporate set above. It already calls
            // RefreshPowerTillNewLeagueValue, so the next line publishes the power trigger a
            // second time.
            RefreshLeagueParams();
            RefreshPowerTillNewLeagueValue();

            var leagueStore = Model.LeagueStore;
            // The initial selection comes from the user league store even for corporate events;
            // Blue is used when the user has no league.
            var currentLeague = (leagueStore.UserLeagueParams != null) ? LeagueSettings.LeagueIdToLevel(leagueStore.UserLeagueParams.Id) : LeagueLevel.Blue;
            SelectLeague(currentLeague);
        }

        protected override void Subscribe()
        {
            Model.OnPowerValueChanged.Subscribe(PowerValueChanged);
            Model.OnUserLeagueChanged.Subscribe(UserLeagueChanged);
            Model.OnCorporationLeagueChanged.Subscribe(CorporationLeagueChanged);
            Model.OnCorporationPowerChanged.Subscribe(CorporationPowerChanged);
            // The event source may be absent, so the ranking handler is attached only when one is
            // set; Unsubscribe applies the same check.
            if (ViewParams.EventModelSource != null)
            {
                ViewParams.EventModelSource.OnRankingChanged += RankingChanged;
            }
        }

        protected override void Unsubscribe()
        {
            Model.OnPowerValueChanged.Del(PowerValueChanged);
            Model.OnUserLeagueChanged.Del(UserLeagueChanged);
            Model.OnCorporationLeagueChanged.Del(CorporationLeagueChanged);
            Model.OnCorporationPowerChanged.Del(CorporationPowerChanged);
            if (ViewParams.EventModelSource != null)
            {
                ViewParams.EventModelSource.OnRankingChanged -= RankingChanged;
            }
        }

        /// <summary>
        /// Unlike PowerValueChanged, this does not check IsCorporate; the refreshed value still
        /// depends on IsCorporate.
        /// </summary>
        private void CorporationPowerChanged(long oldValue, long newValue)
        {
            RefreshPowerTillNewLeagueValue();
        }

        private void RankingChanged()
        {
            // A missing ranking leaves the last known Ranking in place and publishes nothing.
            if (ViewParams.EventModelSource == null || ViewParams.EventModelSource.RankingInfo == null) return;

            Ranking = ViewParams.EventModelSource.RankingInfo;
            OnRankChanged.Publish();
        }

        private void PowerValueChanged(long oldPower, long newPower)
        {
            if (IsCorporate) return;

            RefreshPowerTillNewLeagueValue();
        }

        private void UserLeagueChanged(LeagueParam leagueParams)
        {
            if (IsCorporate) return;

            RefreshLeagueParams();
        }

        private void CorporationLeagueChanged(LeagueParam leagueParams)
        {
            if (!IsCorporate) return;

            RefreshLeagueParams();
        }

        private void RefreshLeagueParams()
        {
            var leagueStore = Model.LeagueStore;
            // A current event shows the league recorded on the event; past or upcoming events show
            // the live league from the store.
            if (IsCurrent)
            {
                LeaguesParams leaguesParams = LeaguesParams.Instance;

                CurrentLeagueParams = IsCorporate
                                            ? leaguesParams.GetCorporationLeagueParams(EventModelSource.LeagueId)
                                            : leaguesParams.GetUserLeagueParams(EventModelSource.LeagueId);
            }
            else
            {
                CurrentLeagueParams = IsCorporate ? leagueStore.CorporationLeagueParams : leagueStore.UserLeagueParams;
            }

            // Colours fall back to Blue whenever the current or next league is missing.
            CurrentLeagueColors = CurrentLeagueParams != null ? LeagueSettings.GetLeagueColors(CurrentLeagueParams.Id) : LeagueSettings.GetLeagueColors(LeagueLevel.Blue);

            // The next league always comes from the store, whether or not the event is current.
            NextLeagueParams = IsCorporate ? leagueStore.CorporationNextLeagueParams : leagueStore.UserNextLeagueParams;
            NextLeagueColors = NextLeagueParams != null ? LeagueSettings.GetLeagueColors(NextLeagueParams.Id) : LeagueSettings.GetLeagueColors(LeagueLevel.Blue);

            RefreshPowerTillNewLeagueValue();

            OnLeagueChanged.Publish();
        }

        private void RefreshPowerTillNewLeagueValue()
        {
            // Reads the league store through GameClient.Instance rather than Model.LeagueStore.
            PowerTillNextLeague = IsCorporate ? GameClient.Instance.LeagueStore.PowerTillNextCorpLeague : GameClient.Instance.LeagueStore.PowerTillNextUserLeague;
            OnPowerTillNewLeagueChanged.Publish();
        }
    }
}
