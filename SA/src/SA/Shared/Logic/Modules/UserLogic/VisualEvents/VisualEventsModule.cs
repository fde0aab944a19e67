/*
 * Keeps the user's list of pending visual events, restoring it from the saved user record and
 * adding to it as building and shop notifications arrive. Item events that share an item id are
 * merged by adjusting their count. Each add or count change raises OnAddVisualEvent, and removals
 * raise OnReleaseVisualEvent or OnReleaseVisualEvents before the list changes. New ids come from a
 * counter that ToInfo saves alongside the list, so ids keep increasing across reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Storable.UserLogic.VisualEventInfoDerived;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.UserLogic.Items;

namespace SA.Shared.Logic.Modules.UserLogic.VisualEvents
{
    public class VisualEventsModule : BaseUserModule
    {
        private int _lastVisualEventNumber;
        public List<BaseVisualEvent> Events { get; private set; }

        /// <summary>
        /// Requires info.VisualEventsModule to be non-null. Restored events keep their saved ids.
        /// Handlers attached after construction are not called for them and must read Events
        /// instead. A record of an unknown info type is logged and dropped.
        /// </summary>
        public VisualEventsModule(User user, UserInfo info) : base(user, info)
        {
            _lastVisualEventNumber = info.VisualEventsModule.LastVisualEventNumber;
            Events = new List<BaseVisualEvent>();
            if (info.VisualEventsModule.VisualEvents != null)
            {
                foreach (var visualEventInfo in info.VisualEventsModule.VisualEvents)
                {
                    if (visualEventInfo is BuildingUpgradedVisualEventInfo building)
                    {
                        AddVisualEvent(new BuildingUpgradedVisualEvent(building.Id, building.PlanetId, building.EventTarget));
                        continue;
                    }
                    if (visualEventInfo is ItemAcquiredVisualEventInfo item)
                    {
                        AddVisualEvent(new ItemAcquiredVisualEvent(item.Id, item.ItemId, item.Count, item.ItemType));
                        continue;
                    }
                    if (visualEventInfo is NicknameChangeVisualEventInfo nickChange)
                    {
                        AddVisualEvent(new NicknameChangeVisualEvent(nickChange.Id));
                        continue;
                    }
                    SharedLogs.Instance.LogError(
                        $"Error! Visual event info class {visualEventInfo.GetType()} unrecognized or unsupported!");
                }
            }

            // Subscribing last means notifications only start once the restored list is in place.
            Subscribe();
        }

        /// <summary>
        /// Matches on the building id alone, so an existing event for that id on any planet blocks
        /// a new one until it is removed. The pre-increment means a saved counter of 5 gives the
        /// new event id 6.
        /// </summary>
        private void CreateAndAddVisualEvent(User user, UserPlanet userPlanet, Construction construction)
        {
            var hasThisEvent = Events.OfType<BuildingUpgradedVisualEvent>().Any(e => e.Building == construction.Id);
            if (hasThisEvent) return;
            AddVisualEvent(new BuildingUpgradedVisualEvent(++_lastVisualEventNumber, userPlanet.Id, construction.Id));
        }

        /// <summary>
        /// Serves notifications that also pass a promo flag; the flag does not change what is
        /// recorded.
        /// </summary>
        private void CreateAndAddVisualEvent(Item item, ItemParams itemParams, bool isPromo) =>
            CreateAndAddVisualEvent(item, itemParams);

        private void CreateAndAddVisualEvent(Item item, ItemParams itemParams)
        {
            // Time-reduce items never produce an event, whether new or merged.
            if (itemParams.Type == ItemParams.ItemType.TimeReduce) return;

            // Keeps at most one item event per item id. Gaining 3 of an item and then 2 more
            // leaves one event with Count 5, and the same object is raised again through
            // OnAddVisualEvent.
            var addVisualEvent = (ItemAcquiredVisualEvent)Events.Find(q => q is ItemAcquiredVisualEvent && ((ItemAcquiredVisualEvent)q).ItemId == item.Id);
            if (addVisualEvent == null)
            {
                AddVisualEvent(new ItemAcquiredVisualEvent(++_lastVisualEventNumber, item, itemParams));
                return;
            }
            addVisualEvent.Count += item.Count;
            OnAddVisualEvent?.Invoke(addVisualEvent);
        }

        public void CreateAndAddNickChangeVisualEvent()
        {
            // Only one nickname event is kept at a time.
            var hasThisEvent = Events.OfType<NicknameChangeVisualEvent>().Any();
            if (hasThisEvent) return;
            AddVisualEvent(new NicknameChangeVisualEvent(++_lastVisualEventNumber));
        }

        /// <summary>
        /// Lowers the count when an item is activated or used, clamped at zero: Count 5 minus 7
        /// gives 0. The event stays in the list at zero. Nothing happens if no event exists for the
        /// item id.
        /// </summary>
        private void ModifyItemVisualEvent(Item item, ItemParams itemParams)
        {
            var addVisualEvent = (ItemAcquiredVisualEvent)Events.Find(q => q is ItemAcquiredVisualEvent && ((ItemAcquiredVisualEvent)q).ItemId == item.Id);
            if (addVisualEvent == null) return;
            addVisualEvent.Count -= item.Count;
            if (addVisualEvent.Count < 0)
            {
                addVisualEvent.Count = 0;
            }
            OnAddVisualEvent?.Invoke(addVisualEvent);
        }

        /// <summary>
        /// Null is ignored; otherwise the event is appended and announced.
        /// </summary>
        private void AddVisualEvent(BaseVisualEvent visualEvent)
        {
            if (visualEvent == null) return;
            Events.Add(visualEvent);
            OnAddVisualEvent?.Invoke(visualEvent);
        }

        private void Subscribe()
        {
            // Removing before adding keeps one subscription per event even if Subscribe runs
            // twice, because method-group delegates on the same instance compare equal. Which
            // overload is attached depends on each event's delegate type.
            _user.Context.LocalMapWarnings.BuildingCompletedEvent -= CreateAndAddVisualEvent;
            _user.Context.LocalMapWarnings.BuildingCompletedEvent += CreateAndAddVisualEvent;
            _user.Context.LocalMapWarnings.BuildingUpgradedEvent -= CreateAndAddVisualEvent;
            _user.Context.LocalMapWarnings.BuildingUpgradedEvent += CreateAndAddVisualEvent;
            _user.Context.ShopWarnings.ItemBoughtEvent -= CreateAndAddVisualEvent;
            _user.Context.ShopWarnings.ItemBoughtEvent += CreateAndAddVisualEvent;
            _user.Context.ShopWarnings.ItemFromChestEvent -= CreateAndAddVisualEvent;
            _user.Context.ShopWarnings.ItemFromChestEvent += CreateAndAddVisualEvent;
            _user.Context.ShopWarnings.ItemQuestRewardedEvent -= CreateAndAddVisualEvent;
            _user.Context.ShopWarnings.ItemQuestRewardedEvent += CreateAndAddVisualEvent;
            _user.Context.ShopWarnings.ItemLeagueRewardedEvent -= CreateAndAddVisualEvent;
            _user.Context.ShopWarnings.ItemLeagueRewardedEvent += CreateAndAddVisualEvent;
            _user.Context.ShopWarnings.RewardItemAppliedEvent -= CreateAndAddVisualEvent;
            _user.Context.ShopWarnings.RewardItemAppliedEvent += CreateAndAddVisualEvent;
            _user.Context.ShopWarnings.ItemActivatedEvent -= ModifyItemVisualEvent;
            _user.Context.ShopWarnings.ItemActivatedEvent += ModifyItemVisualEvent;
            _user.Context.ShopWarnings.ItemUsedEvent -= ModifyItemVisualEvent;
            _user.Context.ShopWarnings.ItemUsedEvent += ModifyItemVisualEvent;
        }

        public void Unsubscribe()
        {
            // The module's own listeners are cleared first, so they are dropped even when the user
            // or its context is already gone.
            OnAddVisualEvent = null;
            OnReleaseVisualEvent = null;
            OnReleaseVisualEvents = null;
            if (_user == null || _user.Context == null) return;
            _user.Context.LocalMapWarnings.BuildingCompletedEvent -= CreateAndAddVisualEvent;
            _user.Context.LocalMapWarnings.BuildingUpgradedEvent -= CreateAndAddVisualEvent;
            _user.Context.ShopWarnings.ItemBoughtEvent -= CreateAndAddVisualEvent;
            _user.Context.ShopWarnings.ItemFromChestEvent -= CreateAndAddVisualEvent;
            _user.Context.ShopWarnings.ItemQuestRewardedEvent -= CreateAndAddVisualEvent;
            _user.Context.ShopWarnings.ItemLeagueRewardedEvent -= CreateAndAddVisualEvent;
            _user.Context.ShopWarnings.RewardItemAppliedEvent -= CreateAndAddVisualEvent;
            _user.Context.ShopWarnings.ItemActivatedEvent -= ModifyItemVisualEvent;
            _user.Context.ShopWarnings.ItemUsedEvent -= ModifyItemVisualEvent;
        }

        public event Action<BaseVisualEvent> OnAddVisualEvent;

        public event Action<BaseVisualEvent> OnReleaseVisualEvent;

        public event Action<List<BaseVisualEvent>> OnReleaseVisualEvents;

        /// <summary>
        /// Listeners are told before removal, so the event is still in Events during the callback.
        /// An unknown id does nothing.
        /// </summary>
        public void RemoveEvent(int eventId)
        {
            var @event = Events.Find(e => e.EventId == eventId);
            if (@event == null) return;

            OnReleaseVisualEvent?.Invoke(@event);
            Events.Remove(@event);
        }

        public void RemoveEvents(Type type)
        {
            // Matches the exact runtime type, not subclasses. The matches are copied to a list
            // first because removing from Events while enumerating the query would throw.
            var events = Events.Where(x => x.GetType() == type).ToList();

            foreach (var visualEvent in events)
            {
                OnReleaseVisualEvent?.Invoke(visualEvent);
                Events.Remove(visualEvent);
            }
        }

        public void Clear()
        {
            // The handler receives the live Events list, which is emptied right afterwards, so any
            // reference it keeps ends up empty.
            if (Events == null || Events.Count == 0) return;

            OnReleaseVisualEvents?.Invoke(Events);
            Events.Clear();
        }

        public void RemoveEvents(IEnumerable<int> eventIds)
        {
            // Each event is checked against every id, so the cost grows with both counts;
            // duplicate ids are harmless. The handler gets a separate list that stays filled after
            // the removal.
            var visualEvents = Events.FindAll(e => eventIds.Any(eventId => e.EventId == eventId));
            if (visualEvents.Count == 0) return;

            OnReleaseVisualEvents?.Invoke(visualEvents);
            Events.RemoveAll(e => visualEvents.Contains(e));
        }

        public override void ToInfo(UserInfo info)
        {
            // The counter is saved even when no events remain, so later ids do not repeat earlier
            // ones. An empty list is stored as null, which the constructor accepts.
            info.VisualEventsModule.LastVisualEventNumber = _lastVisualEventNumber;
            if (Events.Count > 0)
            {
                info.VisualEventsModule.VisualEvents = Events.Select(e => e.ToInfo()).ToList();
            }
            else
            {
                info.VisualEventsModule.VisualEvents = null;
            }
        }
    }
}
