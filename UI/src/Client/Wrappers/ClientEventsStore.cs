/*
 * Keeps client-side models of the current and upcoming daily events and loads their leaderboards
 * on request. RefreshEvents sends two Commander requests, and each reply is handled on its own. If
 * the existing models all match the new entries, they are refreshed in place. Otherwise the list's
 * models are deactivated into a pool and the list is rebuilt from pooled or new EventModelSource
 * objects. Ratings requests capture the event id, and their callbacks pass results to the model,
 * which drops results for another event or after deactivation. Init subscribes to the reconnect
 * event; Uninit unsubscribes, releases every model and empties the pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Base;
using QUATELOR.Popups;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Corporations;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.SharedLogic.Transferable;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Transferable.Corporations;
using SA.Shared.Logic.Transferable.Notices;
using SA.Shared.Logic.Utilities;
using SA.Common.SharedProviders;
using Client.Extensions;
using UI.NScreens.LeagueScreen.Model;
using Core;

namespace Client.Wrappers
{
    public class ClientEventsStore : ClientBase
    {
        /// <summary>
        /// Page size for every leaderboard request; LoadMyRatings also uses it as the rank below
        /// which the top page already covers the user.
        /// </summary>
        private const int DefaultRatingsLoadedCount = 500;
        /// <summary>
        /// How many places before the user's rank a page starts when LoadMyRatings centres the page
        /// on the user.
        /// </summary>
        private const int DefaultRatingsOffset = 250;
        /// <summary>
        /// The list objects are readonly and are never replaced: SetupEvents and
        /// ReleaseUsedEventModels clear and refill them, so callers can hold on to them.
        /// </summary>
        public readonly List<EventModelSource> CurrentEvents = new List<EventModelSource>();
        public readonly List<EventModelSource> NextEvents = new List<EventModelSource>();
        /// <summary>
        /// Pool of deactivated models; GetEventModel takes from here before allocating a new
        /// EventModelSource.
        /// </summary>
        private readonly Queue<EventModelSource> _unusedEventModelSources = new Queue<EventModelSource>();

        public override void Init(User user, bool newRegistration)
        {
            base.Init(user, newRegistration);
            // After a reconnect both lists are requested again; Uninit removes this same handler
            // with Del.
            MainApplication.Instance.UpdateAfterReconnectEvent.Subscribe(HandleUpdateAfterReconnect);
        }

        public void RefreshEvents()
        {
            // The two replies arrive separately, so CurrentEvents and NextEvents are refreshed or
            // rebuilt independently of each other.
            Commander.GetCurrentEvents(ReceivedCurrentEvents);
            Commander.GetNextEvents(2, ReceivedNextEvents);
        }

        /// <summary>
        /// Requests a first page of up to 500 members of the user's corporation for a current
        /// corporate event; any other event returns at once without a request.
        /// </summary>
        public void LoadCorpMembersRatings(EventModelSource eventModel)
        {
            if (!eventModel.IsCorporate || !eventModel.IsCurrent)
            {
                return;
            }

            var eventId = eventModel.Params.EventId;
            // For a corporate event RankingInfo.Id holds the corporation id; FillInBlankRanking
            // also sets it that way when the server sent no entry.
            var corporationId = eventModel.RankingInfo.Id;

            var pageInfo = new PageInfo(0, DefaultRatingsLoadedCount);

            // The event id is captured before the request, so OnCorpMembersRatingsLoaded can
            // ignore the reply if the model was reused for another event in the meantime.
            Commander.GetCorporationPersonalEventTop(eventModel.UniqueId, corporationId, pageInfo, result =>
            {
                eventModel.OnCorpMembersRatingsLoaded(eventId, User.Id, result);
            });
        }

        public void LoadTopRatings(EventModelSource eventModel)
        {
            var pageInfo = new PageInfo(0, DefaultRatingsLoadedCount);
            LoadRatings(eventModel, pageInfo);
        }

        /// <summary>
        /// Loads a page around the user's own place. Any rank below 500 is already inside the top
        /// page, including the -1 placeholder rank, so those cases fall back to LoadTopRatings.
        /// </summary>
        public void LoadMyRatings(EventModelSource eventModel)
        {
            if (eventModel.RankingInfo.RankPosition < DefaultRatingsLoadedCount)
            {
                LoadTopRatings(eventModel);
                return;
            }

            // Example: rank 1000 gives offset max(1000 - 1 - 250, 0) = 749, so the 500-entry page
            // covers offsets 749 to 1248.
            var offset = Math.Max(eventModel.RankingInfo.RankPosition - 1 - DefaultRatingsOffset, 0);
            var pageInfo = new PageInfo(offset, DefaultRatingsLoadedCount);
            LoadRatings(eventModel, pageInfo);
        }
        
        /// <summary>
        /// Sends no request for an inactive model or for an event that is not current, since only
        /// current events have a UniqueId and a ranking.
        /// </summary>
        private void LoadRatings(EventModelSource eventModel, PageInfo pageInfo)
        {
            if (!eventModel.IsSourceActive)
            {
                return;
            }

            if (!eventModel.IsCurrent)
            {
                return;
            }

            var eventId = eventModel.Params.EventId;

            if (eventModel.IsCorporate)
            {
                // Both branches end in OnRatingsLoaded, and the overload is chosen by the element
                // type of the result; each overload also checks IsCorporate itself.
                Commander.GetCorporateEventTop(eventModel.UniqueId, pageInfo, result =>
                {
                    eventModel.OnRatingsLoaded(eventId, result);
                });
            }
            else
            {
                Commander.GetPersonalEventTop(eventModel.UniqueId, pageInfo, result =>
                {
                    eventModel.OnRatingsLoaded(eventId, result);
                });
            }
        }

        private void ReceivedCurrentEvents(IEnumerable<PersonalDailyEventTransferable> currentEvents)
        {
            // Each personal entry is cast to the base type so both lists share RefreshEvents and
            // SetupEvents. The objects stay personal, so the models built from them report
            // IsCurrent.
            var eventsList = currentEvents.Select(e => (DailyEventTransferable)e).ToList();

            // An in-place refresh keeps the same model objects and their subscribers; rebuilding
            // deactivates them and drops every handler.
            if (RefreshEvents(CurrentEvents, eventsList))
            {
                return;
            }
            SetupEvents(CurrentEvents, eventsList);
        }

        private void ReceivedNextEvents(IList<DailyEventTransferable> nextEvents)
        {
            if (RefreshEvents(NextEvents, nextEvents))
            {
                return;
            }
            SetupEvents(NextEvents, nextEvents);
        }

        /// <summary>
        /// Returns true only when the counts are equal and every model IsTheSame as at least one
        /// entry; each matching entry is passed to Refresh. Example: two models and three entries
        /// return false at once. Models refreshed before a later model fails to match are still
        /// released by SetupEvents afterwards. Two empty lists return true.
        /// </summary>
        private bool RefreshEvents(List<EventModelSource> list, IList<DailyEventTransferable> eventInfos)
        {
            if (list.Count != eventInfos.Count)
            {
                return false;
            }

            foreach (var eventModelSource in list)
            {
                var success = false;
                foreach (var eventInfo in eventInfos)
                {
                    if (eventModelSource.IsTheSame(eventInfo))
                    {
                        eventModelSource.Refresh(eventInfo);
                        success = true;
                    }
                }
                if (!success)
                {
                    return false;
                }
            }
            // EventsLoaded is signalled on both paths; only a rebuild also signals
            // EventsChangedDrastically.
            LogicContext.EventWarnings.EventsLoaded();
            return true;
        }

        /// <summary>
        /// Release comes before adding, so the models just deactivated can be dequeued again for
        /// the new entries.
        /// </summary>
        private void SetupEvents(List<EventModelSource> list, IList<DailyEventTransferable> eventInfos)
        {
            ReleaseUsedEventModels(list);

            foreach (var eventInfo in eventInfos)
            {
                list.Add(GetEventModel(eventInfo));
            }
            LogicContext.EventWarnings.EventsChangedDrastically();
            LogicContext.EventWarnings.EventsLoaded();
        }

        private void ReleaseUsedEventModels()
        {
            ReleaseUsedEventModels(CurrentEvents);
            ReleaseUsedEventModels(NextEvents);
        }

        /// <summary>
        /// Each model is deactivated before it is pooled, so its listeners get OnDeactivated and
        /// pooled models carry no handlers or ratings.
        /// </summary>
        private void ReleaseUsedEventModels(List<EventModelSource> eventModelSources)
        {
            foreach (var eventModel in eventModelSources)
            {
                eventModel.Deactivate();
                _unusedEventModelSources.Enqueue(eventModel);
            }
            eventModelSources.Clear();
        }

        /// <summary>
        /// Activate on a reused model resets its data, so a pooled and a new instance end up in the
        /// same state.
        /// </summary>
        private EventModelSource GetEventModel(DailyEventTransferable eventInfo)
        {
            var eventModel = _unusedEventModelSources.Count > 0 ? _unusedEventModelSources.Dequeue() : new EventModelSource();
            eventModel.Activate(eventInfo);
            return eventModel;
        }

        public override void Uninit()
        {
            base.Uninit();
            // Models are deactivated before the pool is cleared, so their OnDeactivated listeners
            // are still notified.
            ReleaseUsedEventModels();
            _unusedEventModelSources.Clear();
            MainApplication.Instance.UpdateAfterReconnectEvent.Del(HandleUpdateAfterReconnect);
        }

        private void HandleUpdateAfterReconnect(StartSessionData session)
        {
            RefreshEvents();
        }

        public void EventStarted()
        {
            RefreshEvents();
        }

        public void EventFinished()
        {
            RefreshEvents();
        }

        /// <summary>
        /// Shows the place-changed popup only when points were gained, at least one participant was
        /// overtaken, and the event is in CurrentEvents.
        /// </summary>
        public void EventPlaceChanged(DailyEventPlaceChangedNotice notice)
        {
            if (notice.GainedPoints == 0)
            {
                return;
            }

            if (notice.OvertakenParticipants == null || notice.OvertakenParticipants.Count == 0)
            {
                return;
            }

            var uniqueEventId = notice.UniqueId;
            // The All check above guarantees that First below finds an element.
            if (CurrentEvents.All(e => e.UniqueId != uniqueEventId))
            {
                return;
            }

            var eventInfo = CurrentEvents.First(val => val.UniqueId == notice.UniqueId);

            var uiPopupSystem = MainApplication.Instance.UIPopupSystem;
            uiPopupSystem.CreateEventPlaceChangedPopup(notice, eventInfo.Params, false);
        }

        /// <summary>
        /// Model for one event, reused through the pool. Between Activate and Deactivate it holds
        /// the event info, its params, the user's ranking and the loaded leaderboard pages, and it
        /// raises events when these change.
        /// </summary>
        public class EventModelSource
        {
            private DailyEventTransferable _eventInfo;
            private PersonalDailyEventTransferable _currentEventInfo;
            public List<DailyEventUser> RatingsForPersonalEvent = new List<DailyEventUser>();
            public List<DailyEventCorporation> RatingsForCorporationEvent = new List<DailyEventCorporation>();
            public List<DailyEventUser> RatingsForCorporationEventMembers = new List<DailyEventUser>();

            public EventModelSource()
            {
                IsSourceActive = false;
            }

            public DateTime StartTime => _eventInfo.StartTime;
            public TimeSpan Duration { get; private set; }

            /// <summary>
            /// Null for an upcoming event, which has no personal info.
            /// </summary>
            public RankingEntity RankingInfo => _currentEventInfo?.EntityInfo;
            public EventParams Params { get; private set; }

            public bool IsCurrent => _currentEventInfo != null;
            public bool IsCorporate => Params.Corporate;
            /// <summary>
            /// Falls back to the id of the Blue league when there is no personal info or its
            /// LeagueId is not positive.
            /// </summary>
            public int LeagueId => _currentEventInfo?.LeagueId > 0 ? _currentEventInfo.LeagueId : LeagueSettings.LeagueLevelToId(LeagueLevel.Blue);
            public Guid UniqueId => _currentEventInfo?.UniqueId ?? Guid.Empty;
            public bool IsSourceActive { get; private set; }

            /// <summary>
            /// Index of the user's or corporation's row in the last loaded page, or -1 when it is
            /// not in that page.
            /// </summary>
            public int MyRatingsIndex { get; private set; }
            public int CorpMembersMyRatingsIndex { get; private set; }

            public event Action OnRankingChanged;
            public event Action<EventModelSource> OnDeactivated;
            public event Action OnRatingsRefreshed;
            public event Action OnCorpMembersRatingsRefreshed;

            /// <summary>
            /// An active model is deactivated first, so its old subscribers are notified and
            /// dropped before it switches to the new event.
            /// </summary>
            public void Activate(DailyEventTransferable eventTransferable)
            {
                if (IsSourceActive)
                {
                    Deactivate();
                }
                RatingsForPersonalEvent.Clear();
                RatingsForCorporationEvent.Clear();

                // The as cast gives null for a plain DailyEventTransferable, which makes IsCurrent
                // false and RankingInfo null.
                _currentEventInfo = eventTransferable as PersonalDailyEventTransferable;
                _eventInfo = eventTransferable;

                var eventsParams = EventsParams.Instance;
                Params = eventsParams.GetEventParams(_eventInfo.EventId);
                // DurationM is taken as minutes, so 90 gives a duration of 1 h 30 min.
                Duration = new TimeSpan(0, Params.DurationM, 0);

                // A current event can arrive without an entry for the user; a placeholder is
                // created so RankingInfo is never null while IsCurrent.
                if (_currentEventInfo != null && _currentEventInfo.EntityInfo == null)
                {
                    FillInBlankRanking();
                }

                IsSourceActive = true;
            }

            /// <summary>
            /// The placeholder has zero points and rank -1. For a corporate event its Id is the
            /// corporation id, which is the key OnRatingsLoaded matches corporation rows against.
            /// </summary>
            private void FillInBlankRanking()
            {
                var gameClient = GameClient.Instance;
                var user = gameClient.User;
                var corpInfo = user.Corporations;
                if (IsCorporate)
                {
                    _currentEventInfo.EntityInfo = new DailyEventCorporation
                    {
                        CorporationId = corpInfo.CorporationId,
                        Id = corpInfo.CorporationId,
                        Info = corpInfo.CorporationInfo.ToPublicInfo(),
                        Offset = 0,
                        Points = 0,
                        RankPosition = -1
                    };
                }
                else
                {
                    _currentEventInfo.EntityInfo = new DailyEventUser
                    {
                        UserId = user.Id,
                        Id = user.Id,
                        AvatarUrl = user.AvatarUrl,
                        Corporation = corpInfo.CorporationInfo.ToPublicInfo(),
                        Name = user.Name,
                        Offset = 0,
                        Points = 0,
                        RankPosition = -1
                    };
                }

            }

            /// <summary>
            /// Only personal info is applied; upcoming-event info returns without change. Params
            /// and Duration are not recomputed, which relies on IsTheSame having matched the same
            /// EventId.
            /// </summary>
            public void Refresh(DailyEventTransferable eventInfo)
            {
                if (!IsSourceActive)
                {
                    SharedLogs.Instance.LogError("Error! Trying to refresh a non-active EventModelSource!");
                    return;
                }
                var currentEventInfo = eventInfo as PersonalDailyEventTransferable;
                if (currentEventInfo == null)
                {
                    return;
                }
                _eventInfo = _currentEventInfo = currentEventInfo;
                if (_currentEventInfo.EntityInfo == null)
                {
                    FillInBlankRanking();
                }
                OnRankingChanged.NullCheckInvoke();
            }

            /// <summary>
            /// OnDeactivated is raised before the handlers are cleared, so listeners learn that the
            /// model is leaving; calling it again while inactive does nothing.
            /// </summary>
            public void Deactivate()
            {
                if (!IsSourceActive)
                {
                    return;
                }

                OnDeactivated.NullCheckInvoke(this);
                OnRankingChanged = null;
                OnRatingsRefreshed = null;
                OnCorpMembersRatingsRefreshed = null;
                OnDeactivated = null;

                RatingsForPersonalEvent.Clear();
                RatingsForCorporationEvent.Clear();
                RatingsForCorporationEventMembers.Clear();
                CorpMembersMyRatingsIndex = -1;
                MyRatingsIndex = -1;
                IsSourceActive = false;
            }

            /// <summary>
            /// Matches only if both sides are current or both are upcoming, and if they have the
            /// same EventId and StartTime.
            /// </summary>
            public bool IsTheSame(DailyEventTransferable eventInfo)
            {
                var currentEventInfo = eventInfo as PersonalDailyEventTransferable;
                if (currentEventInfo == null != (_currentEventInfo == null))
                {
                    return false;
                }

                return _eventInfo.EventId == eventInfo.EventId
                    && _eventInfo.StartTime.CompareTo(eventInfo.StartTime) == 0;
            }

            /// <summary>
            /// Updates RankingInfo from the user's row, if it is in the page, and raises
            /// OnRankingChanged only then. It always replaces the stored page and raises
            /// OnRatingsRefreshed. Example: the user at index 250 sets MyRatingsIndex to 250.
            /// </summary>
            public void OnRatingsLoaded(int eventId, IList<DailyEventUser> loadedRatingEntries)
            {
                if (!IsSourceActive)
                {
                    return;
                }

                if (eventId != Params.EventId || !IsCurrent || IsCorporate)
                {
                    return;
                }

                MyRatingsIndex = -1;

                for (var i = 0; i < loadedRatingEntries.Count; i++)
                {
                    var loadedRating = loadedRatingEntries[i];

                    if (loadedRating.UserId == RankingInfo.Id)
                    {
                        MyRatingsIndex = i;

                        RankingInfo.Points = loadedRating.Points;
                        RankingInfo.RankPosition = loadedRating.RankPosition;
                        RankingInfo.Offset = loadedRating.Offset;

                        OnRankingChanged.NullCheckInvoke();

                        break; // we have update user rankingInfo -> we can exit the loop
                    }
                }

                RatingsForPersonalEvent.Clear();
                RatingsForPersonalEvent.AddRange(loadedRatingEntries);
                OnRatingsRefreshed.NullCheckInvoke();
            }

            /// <summary>
            /// Corporate counterpart: it matches rows by CorporationId against RankingInfo.Id,
            /// which holds the corporation id for corporate events.
            /// </summary>
            public void OnRatingsLoaded(int eventId, IList<DailyEventCorporation> loadedRatingEntries)
            {
                if (!IsSourceActive)
                {
                    return;
                }

                if (eventId != Params.EventId || !IsCurrent || !IsCorporate)
                {
                    return;
                }

                MyRatingsIndex = -1;

                for (var i = 0; i < loadedRatingEntries.Count; i++)
                {
                    var loadedRating = loadedRatingEntries[i];

                    if (loadedRating.CorporationId == RankingInfo.Id)
                    {
                        MyRatingsIndex = i;

                        RankingInfo.Points = loadedRating.Points;
                        RankingInfo.RankPosition = loadedRating.RankPosition;
                        RankingInfo.Offset = loadedRating.Offset;

                        OnRankingChanged.NullCheckInvoke();

                        break; // we have update user rankingInfo -> we can exit the loop
                    }
                }

                RatingsForCorporationEvent.Clear();
                RatingsForCorporationEvent.AddRange(loadedRatingEntries);
                OnRatingsRefreshed.NullCheckInvoke();
            }

            /// <summary>
            /// Only the user's index in the member page is recorded; RankingInfo is left unchanged,
            /// because it describes the corporation.
            /// </summary>
            public void OnCorpMembersRatingsLoaded(int eventId, int userId, IList<DailyEventUser> loadedRatingEntries)
            {
                if (!IsSourceActive)
                {
                    return;
                }

                if (eventId != Params.EventId || !IsCurrent || !IsCorporate)
                {
                    return;
                }

                CorpMembersMyRatingsIndex = -1;

                for (var i = 0; i < loadedRatingEntries.Count; i++)
                {
                    var loadedRating = loadedRatingEntries[i];

                    if (loadedRating.UserId == userId)
                    {
                        CorpMembersMyRatingsIndex = i;
                        break;
                    }
                }

                RatingsForCorporationEventMembers.Clear();
                RatingsForCorporationEventMembers.AddRange(loadedRatingEntries);
                OnCorpMembersRatingsRefreshed.NullCheckInvoke();
            }
        }
    }
}
