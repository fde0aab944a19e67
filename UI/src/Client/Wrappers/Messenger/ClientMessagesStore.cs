/*
 * Keeps chat history and unread counters in two dictionaries, keyed first by SessionStorageType
 * (Contact or Channel) and then by contact or group id. Init connects the store to a
 * MessengerAttacher, and each time a transport attaches, the handlers move from any previous
 * transport to the new one. An incoming message is appended to history and counted as unread
 * unless the user sent it, then published again. A requested history is merged with the messages
 * already kept. Entries are created on first lookup, so an unknown chat yields an empty history
 * and a zero count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Comfort.Common;
using Core.Utilities.ExtendedTypes;
using SA.Messenger.Client;
using SA.Messenger.Models;
using SA.Shared.Logic.Modules.UserLogic;

namespace Client.Wrappers.Messenger
{
    /// <summary>
    /// The messenger's messages as the client keeps them while the session runs: the history of
    /// each private chat (by contact) and channel (by group), filled by requests to the messenger
    /// and by the messages that arrive, and the unread count of each. Messages of the contact whose
    /// chat is open (SetLockOnContactNotifications) count as read. The events repeat the
    /// messenger's (on the thread the messenger raises them on), after the store is updated.
    /// </summary>
    public sealed class ClientMessagesStore
    {
        /// <summary>
        /// At most this many messages are kept per chat; the oldest go first.
        /// </summary>
        public const int MaxHistory = 100;

        private readonly MessengerAttacher _attacher;
        /// <summary>
        /// Both storage types are present from the start, so indexing by Contact or Channel always
        /// succeeds. Only the chats inside are added, by GetHistory.
        /// </summary>
        private readonly Dictionary<SessionStorageType, Dictionary<long, ExtendedList<Message>>> _history =
            new Dictionary<SessionStorageType, Dictionary<long, ExtendedList<Message>>>
            {
                { SessionStorageType.Contact, new Dictionary<long, ExtendedList<Message>>() },
                { SessionStorageType.Channel, new Dictionary<long, ExtendedList<Message>>() }
            };
        /// <summary>
        /// Same layout for the unread counters, where each MessagesStoreItem holds a count and the
        /// time its chat was last checked.
        /// </summary>
        private readonly Dictionary<SessionStorageType, Dictionary<long, MessagesStoreItem>> _unread =
            new Dictionary<SessionStorageType, Dictionary<long, MessagesStoreItem>>
            {
                { SessionStorageType.Contact, new Dictionary<long, MessagesStoreItem>() },
                { SessionStorageType.Channel, new Dictionary<long, MessagesStoreItem>() }
            };

        private IMessenger _transport;
        private User _user;
        /// <summary>
        /// -1 means no contact chat is open. Any negative id passed to
        /// SetLockOnContactNotifications also clears the lock.
        /// </summary>
        private long _lockedContactId = -1;

        public EventTrigger<Message> ContactMessageReceivedEvent = new EventTrigger<Message>();
        public EventTrigger<MessageEventArgs> ContactMessageReceivedRawEvent = new EventTrigger<MessageEventArgs>();
        public EventTrigger<Message, Group> GroupMessageReceivedEvent = new EventTrigger<Message, Group>();
        public EventTrigger<Contact[]> FriendsAddedEvent = new EventTrigger<Contact[]>();
        public EventTrigger<Contact[]> FriendsDeletedEvent = new EventTrigger<Contact[]>();
        public EventTrigger<long, int> ContactUnreadCounterChangedEvent = new EventTrigger<long, int>();
        public EventTrigger<long, int> GroupUnreadCounterChangedEvent = new EventTrigger<long, int>();

        public ClientMessagesStore(MessengerAttacher attacher)
        {
            _attacher = attacher;
        }

        /// <summary>
        /// The contact whose private chat was read last; null before any.
        /// </summary>
        public long? LastReadContactId { get; private set; }

        /// <summary>
        /// Init may run more than once, and removing the handlers before subscribing keeps them
        /// from being registered twice. If a transport is already attached, it is taken up at once
        /// instead of waiting for the next attach event.
        /// </summary>
        public void Init(User user)
        {
            _user = user;
            _attacher.OnTransportAttached.Del(OnTransportAttached);
            _attacher.OnTransportDettached.Del(OnTransportDettached);
            _attacher.OnTransportAttached.Subscribe(OnTransportAttached);
            _attacher.OnTransportDettached.Subscribe(OnTransportDettached);
            if (_attacher.Transport != null)
            {
                OnTransportAttached(_attacher.Transport);
            }
        }

        /// <summary>
        /// Messages of this contact count as read while its chat is open; -1 for none.
        /// </summary>
        public void SetLockOnContactNotifications(long contactId)
        {
            // The id is stored even when negative, which clears the lock. Only a real id also
            // resets that contact's counter here, and the reset is not silent, so listeners see
            // the count drop to 0.
            _lockedContactId = contactId;
            if (contactId >= 0)
            {
                ReadContactMessages(contactId, false);
            }
        }

        /// <summary>
        /// Marks the contact's messages as read; the counter event is raised unless silent.
        /// </summary>
        public void ReadContactMessages(long contactId, bool silent)
        {
            // LastReadContactId and LastCheckedAt change even when nothing was unread. The counter
            // event fires only on a real change, such as 3 to 0.
            LastReadContactId = contactId;
            var item = GetUnreadItem(SessionStorageType.Contact, contactId);
            item.LastCheckedAt = DateTime.UtcNow;
            if (item.CountOfUnreadMessages == 0)
            {
                return;
            }

            item.CountOfUnreadMessages = 0;
            if (!silent)
            {
                ContactUnreadCounterChangedEvent.Publish(contactId, 0);
            }
        }

        public void GetContactMessages(long contactId, Callback<Message[]> callback)
        {
            RequestMessages(SessionStorageType.Contact, contactId, callback);
        }

        public void GetChannelMessages(long groupId, Callback<Message[]> callback)
        {
            RequestMessages(SessionStorageType.Channel, groupId, callback);
        }

        /// <summary>
        /// The kept messages of a chat, oldest first.
        /// </summary>
        public ExtendedList<Message> GetHistory(SessionStorageType type, long id)
        {
            ExtendedList<Message> history;
            // An unknown chat gets an empty list that is stored, so later appends and earlier
            // callers share the same instance.
            if (!_history[type].TryGetValue(id, out history))
            {
                history = new ExtendedList<Message>();
                _history[type][id] = history;
            }

            return history;
        }

        public int GetContactUnreadCount(long contactId)
        {
            return GetUnreadItem(SessionStorageType.Contact, contactId).CountOfUnreadMessages;
        }

        public int GetChannelUnreadCount(long groupId)
        {
            return GetUnreadItem(SessionStorageType.Channel, groupId).CountOfUnreadMessages;
        }

        public int GetContactsTotalUnreadCount()
        {
            // Only contact counters are summed; channel counts are not included.
            return _unread[SessionStorageType.Contact].Values.Sum(item => item.CountOfUnreadMessages);
        }

        /// <summary>
        /// Removes every chat and counter but keeps the two type entries, the open-chat lock and
        /// the transport handlers. Lists handed out earlier by GetHistory are dropped from the
        /// store, not emptied.
        /// </summary>
        public void ClearHistory()
        {
            foreach (var chats in _history.Values)
            {
                chats.Clear();
            }

            foreach (var items in _unread.Values)
            {
                items.Clear();
            }

            LastReadContactId = null;
        }

        private void RequestMessages(SessionStorageType type, long id, Callback<Message[]> callback)
        {
            // Without a transport, the callback gets an error result at once and no request is
            // made.
            if (_transport == null)
            {
                if (callback != null)
                {
                    callback(new Result<Message[]> { Error = "Messenger is not attached" });
                }

                return;
            }

            // A new wrapper is built for each request with default find options. On success the
            // messages are merged into history before the caller's callback runs, so the callback
            // already sees the updated history.
            new GroupMessagesRequestWrapper(type, _transport, id, FindMessagesOptions.Default(),
                result =>
                {
                    StoreHistory(type, id, result.Value);
                    if (callback != null)
                    {
                        callback(result);
                    }
                },
                () =>
                {
                    // On failure history is left unchanged and the caller gets an error result.
                    if (callback != null)
                    {
                        callback(new Result<Message[]> { Error = "Messages request failed" });
                    }
                }).Execute();
        }

        private void StoreHistory(SessionStorageType type, long id, Message[] messages)
        {
            var history = GetHistory(type, id);
            history.StartTransaction();
            // Duplicates are detected by a key of timestamp ticks, text and sender contact id (0
            // without a sender). The first of each group wins, which is the stored copy because
            // history comes first in the Concat. A null result adds nothing.
            var merged = history.Concat(messages ?? new Message[0])
                .GroupBy(message => message.DateTime.Ticks + "|" + message.Text + "|" +
                                    (message.Sender != null ? message.Sender.ContactId : 0))
                .Select(group => group.First())
                .OrderBy(message => message.DateTime)
                .ToList();
            history.Clear();
            // Keeps only the newest MaxHistory: 130 merged messages give Skip(30), leaving the
            // last 100, and 40 give Skip(0), keeping all.
            history.AddRange(merged.Skip(Math.Max(0, merged.Count - MaxHistory)));
            history.CommitTransaction();
        }

        private void Append(SessionStorageType type, long id, Message message)
        {
            var history = GetHistory(type, id);
            history.StartTransaction();
            // Incoming messages are appended without de-duplication or sorting. With 100 already
            // kept, the loop then removes the single oldest one.
            history.Add(message);
            while (history.Count > MaxHistory)
            {
                history.RemoveAt(0);
            }

            history.CommitTransaction();
        }

        private MessagesStoreItem GetUnreadItem(SessionStorageType type, long id)
        {
            MessagesStoreItem item;
            if (!_unread[type].TryGetValue(id, out item))
            {
                item = new MessagesStoreItem(DateTime.MinValue);
                // The new counter is stored, so later increments for this chat accumulate on the
                // same item.
                _unread[type][id] = item;
            }

            return item;
        }

        private void OnTransportAttached(IMessenger transport)
        {
            // Leaves any previous transport first, so handlers are never registered on two
            // transports and reattaching the same one does not double them.
            OnTransportDettached();
            _transport = transport;
            _transport.MessageEvent += OnContactMessage;
            _transport.GroupMessageEvent += OnGroupMessage;
            _transport.FriendsAddedEvent += OnFriendsAdded;
            _transport.FriendsDeletedEvent += OnFriendsDeleted;
        }

        private void OnTransportDettached()
        {
            // This also runs at the start of every attach, when there may be no transport, and
            // then does nothing.
            if (_transport == null)
            {
                return;
            }

            _transport.MessageEvent -= OnContactMessage;
            _transport.GroupMessageEvent -= OnGroupMessage;
            _transport.FriendsAddedEvent -= OnFriendsAdded;
            _transport.FriendsDeletedEvent -= OnFriendsDeleted;
            _transport = null;
        }

        private void OnContactMessage(MessageEventArgs args)
        {
            var message = args.Message;
            // Messages without a sender are dropped entirely: they are not stored, not counted and
            // not published.
            if (message == null || message.Sender == null)
            {
                return;
            }

            // An own message goes to the history of the chat with its receiver (the event's other contact).
            var contactId = args.OtherContactId;
            // Ownership is judged by contact id, and before Init, when _user is null, every
            // message counts as someone else's.
            var own = _user != null && message.Sender.ContactId == _user.ContactId;
            Append(SessionStorageType.Contact, contactId, message);
            // Own messages are stored but never raise the unread count.
            if (!own)
            {
                if (contactId == _lockedContactId)
                {
                    // A message in the open chat is marked read silently, so no counter event
                    // fires and the count stays 0.
                    ReadContactMessages(contactId, true);
                }
                else
                {
                    var item = GetUnreadItem(SessionStorageType.Contact, contactId);
                    item.CountOfUnreadMessages++;
                    // For example, a third unread message moves the count from 2 to 3 and
                    // publishes (contactId, 3).
                    ContactUnreadCounterChangedEvent.Publish(contactId, item.CountOfUnreadMessages);
                }
            }

            // Both events fire after history and counters are updated, the raw one first with the
            // full event arguments.
            ContactMessageReceivedRawEvent.Publish(args);
            ContactMessageReceivedEvent.Publish(message);
        }

        private void OnGroupMessage(Message message, Group group)
        {
            if (message == null || group == null)
            {
                return;
            }

            // Channels have no open-chat lock. A message with a null sender is still stored and
            // counts as not own, so it raises the unread count.
            Append(SessionStorageType.Channel, group.GroupId, message);
            var own = _user != null && message.Sender != null && message.Sender.ContactId == _user.ContactId;
            if (!own)
            {
                var item = GetUnreadItem(SessionStorageType.Channel, group.GroupId);
                item.CountOfUnreadMessages++;
                GroupUnreadCounterChangedEvent.Publish(group.GroupId, item.CountOfUnreadMessages);
            }

            GroupMessageReceivedEvent.Publish(message, group);
        }

        /// <summary>
        /// Friend changes are not stored and are only passed on to this store's own listeners.
        /// </summary>
        private void OnFriendsAdded(Contact[] contacts)
        {
            FriendsAddedEvent.Publish(contacts);
        }

        private void OnFriendsDeleted(Contact[] contacts)
        {
            FriendsDeletedEvent.Publish(contacts);
        }
    }
}
