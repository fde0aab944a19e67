/*
 * Keeps the local player's messenger state (profile fields, friends with online flags, groups) in
 * step with the server and turns incoming messages into events for subscribers. Server-pushed
 * changes arrive through EventManager handlers attached by Subscribe. Outgoing requests go through
 * the same object viewed as IMessengerCommander, and on success they run the same handlers, so
 * local state is updated before the caller's callback. The nested PostBox loads an initial page of
 * history for each friend and group and holds back live messages until that page arrives. After
 * that it forwards only messages that are not older than the last one seen, and caches them in
 * MessagesCache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Comfort.Common;
using SA.Common;
using SA.Messenger.Common;
using SA.Messenger.Models;

namespace SA.Messenger.Client
{
    /// <summary>
    /// Each public event has its own lock-guarded handler list. Profile and group state is changed
    /// only by the On* handlers, whether they are triggered by server events or by successful
    /// command callbacks.
    /// </summary>
    public class Messenger : IMessenger
    {
        private readonly long _contactId;
        private readonly List<ContactGroup> _groups;
        private readonly List<Contact> _friends;
        /// <summary>
        /// Keyed by contact id, true meaning online. Entries are also created for ids that are not
        /// in the friend list whenever an attach or detach event names them.
        /// </summary>
        private readonly IDictionary<long, bool> _friendsOnlineStatus;
        private readonly IMessengerPrefs _prefs;
        /// <summary>
        /// Created last in the constructor because its own constructor reads the groups and friends
        /// and sends history requests.
        /// </summary>
        private readonly PostBox _postBox;
        /// <summary>
        /// Shared by the history getters and PostBox. Each correspondence is identified by a Guid
        /// from CorrespondenceId.Make: one id for a group, the pair (own id, other id) for a
        /// personal chat.
        /// </summary>
        private readonly MessagesCache _messagesCache;
        private readonly EventManager _eventManager;

        private int _textColor;
        private string _nickname;
        private string _corpTag;
        private int _corpTier;
        private string _avatarUrl;
        private DateTime _bannedTill;
        private int _league;

        /// <summary>
        /// Null nickname and corp tag become empty strings, and null group or friend lists become
        /// empty. AvatarUrl is kept as given. friendsStatus is copied into a new dictionary, so a
        /// null argument makes the Dictionary constructor throw ArgumentNullException.
        /// </summary>
        public Messenger(IMessengerPrefs prefs, int cacheSize, ContactDetails details, IDictionary<long, bool> friendsStatus, EventManager eventManager)
        {
            _prefs = prefs;
            _messagesCache = new MessagesCache(cacheSize);

            _contactId = details.ContactId;
            _nickname = details.Nickname ?? string.Empty;
            _corpTag = details.CorpTag ?? string.Empty;
            _corpTier = details.CorpTier;
            _bannedTill = details.BannedTill;
            // Public groups come only as Group headers, so each is wrapped in a ContactGroup that
            // has no members yet.
            IEnumerable<ContactGroup> publicGroups = (details.PublicGroups ?? new Group[0]).Select(value => new ContactGroup
            {
                GroupId = value.GroupId,
                UniqueId = value.UniqueId,
                Caption = value.Caption,
                Contacts = new Contact[0]
            });
            IList<ContactGroup> privateGroups = details.PrivateGroups ?? new ContactGroup[0];
            // Union removes entries that are equal under ContactGroup's equality. Every group is
            // kept in one list, and the public/private getters filter it by the Private flag.
            _groups = publicGroups.Union(privateGroups).ToList();
            // Private groups may arrive with null Contacts. Later code calls Any and Union on
            // Contacts without checking, so every group must hold an array.
            foreach (ContactGroup group in _groups.Where(group => group.Contacts == null))
                group.Contacts = new Contact[0];

            _textColor = details.TextColor;
            _friends = (details.Friends ?? new Contact[0]).ToList();
            // Copying the dictionary means later changes made here are not written back into the
            // caller's dictionary.
            _friendsOnlineStatus = new Dictionary<long, bool>(friendsStatus);
            _avatarUrl = details.AvatarUrl;
            _league = details.League;
            _eventManager = eventManager;

            // Must stay after _groups, _friends and _eventManager are assigned. The PostBox
            // constructor calls AddGroupBox and AddContactBox for each of them, and those read the
            // lists and send requests through MessengerCommander.
            _postBox = new PostBox(this);
        }
        
        #region Events

        /// <summary>
        /// Handler list for NicknameChangedEvent. Adding the same delegate twice makes it run
        /// twice, and each remove takes out only one occurrence.
        /// </summary>
        private readonly List<Action<string>> _nicknameChangedActions = new List<Action<string>>();

        /// <summary>
        /// Explicit interface event with custom accessors, so subscription goes to the locked list
        /// instead of a compiler-generated delegate field.
        /// </summary>
        event Action<string> IMessenger.NicknameChangedEvent
        {
            add
            {
                lock (_nicknameChangedActions)
                    _nicknameChangedActions.Add(value);
            }
            remove
            {
                lock (_nicknameChangedActions)
                    _nicknameChangedActions.Remove(value);
            }
        }

        /// <summary>
        /// The same raise pattern is used for every event in this region. Handlers are copied to an
        /// array while the lock is held and are invoked after it is released. A handler can
        /// therefore subscribe or unsubscribe during the call without changing the list being
        /// enumerated and without holding the lock.
        /// </summary>
        private void RaiseNicknameChangedEvent(string nickname)
        {
            Action<string>[] actions;
            lock (_nicknameChangedActions)
            {
                // With no subscribers the method returns before allocating the snapshot array.
                if (_nicknameChangedActions.Count > 0)
                    actions = _nicknameChangedActions.ToArray();
                else
                    return;
            }

            // Handlers run in subscription order on the caller's thread. An exception from one
            // handler skips all the handlers after it.
            foreach (Action<string> action in actions)
                action.Invoke(nickname);
        }

        private readonly List<Action<Contact[]>> _contactsAddedActions = new List<Action<Contact[]>>();

        event Action<Contact[]> IMessenger.FriendsAddedEvent
        {
            add
            {
                lock (_contactsAddedActions)
                    _contactsAddedActions.Add(value);
            }
            remove
            {
                lock (_contactsAddedActions)
                    _contactsAddedActions.Remove(value);
            }
        }

        private void RaiseFriendsAddedEvent(params Contact[] contacts)
        {
            Action<Contact[]>[] actions;
            lock (_contactsAddedActions)
            {
                if (_contactsAddedActions.Count > 0)
                    actions = _contactsAddedActions.ToArray();
                else
                    return;
            }

            foreach (Action<Contact[]> action in actions)
                action.Invoke(contacts);
        }

        private readonly List<Action<Contact[]>> _contactsDeletedActions = new List<Action<Contact[]>>();

        event Action<Contact[]> IMessenger.FriendsDeletedEvent
        {
            add
            {
                lock (_contactsDeletedActions)
                    _contactsDeletedActions.Add(value);
            }
            remove
            {
                lock (_contactsDeletedActions)
                    _contactsDeletedActions.Remove(value);
            }
        }

        /// <summary>
        /// Receives the Contact object that was removed from the friend list, not only its id.
        /// </summary>
        private void RaiseFriendsDeletedEvent(params Contact[] contacts)
        {
            Action<Contact[]>[] actions;
            lock (_contactsDeletedActions)
            {
                if (_contactsDeletedActions.Count > 0)
                    actions = _contactsDeletedActions.ToArray();
                else
                    return;
            }

            foreach (Action<Contact[]> action in actions)
                action.Invoke(contacts);
        }

        private readonly List<Action<MessageEventArgs>> _personMessageActions = new List<Action<MessageEventArgs>>();

        event Action<MessageEventArgs> IMessenger.MessageEvent
        {
            add
            {
                lock (_personMessageActions)
                    _personMessageActions.Add(value);
            }
            remove
            {
                lock (_personMessageActions)
                    _personMessageActions.Remove(value);
            }
        }

        /// <summary>
        /// The MessageEventArgs carries the peer's id. For incoming messages that is the sender,
        /// and for messages sent by this user it is the receiver.
        /// </summary>
        private void RaisePersonMessageEvent(MessageEventArgs messageEventArgs)
        {
            Action<MessageEventArgs>[] actions;
            lock (_personMessageActions)
            {
                if (_personMessageActions.Count > 0)
                    actions = _personMessageActions.ToArray();
                else
                    return;
            }

            foreach (Action<MessageEventArgs> action in actions)
                action.Invoke(messageEventArgs);
        }
        
        private readonly List<Action<Message, Group>> _groupMessageActions = new List<Action<Message, Group>>();

        event Action<Message, Group> IMessenger.GroupMessageEvent
        {
            add
            {
                lock (_groupMessageActions)
                    _groupMessageActions.Add(value);
            }
            remove
            {
                lock (_groupMessageActions)
                    _groupMessageActions.Remove(value);
            }
        }

        /// <summary>
        /// Raised both for live group messages and for the history PostBox replays when a group box
        /// is initialized.
        /// </summary>
        private void RaiseGroupMessageEvent(Message message, Group group)
        {
            Action<Message, Group>[] actions;
            lock (_groupMessageActions)
            {
                if (_groupMessageActions.Count > 0)
                    actions = _groupMessageActions.ToArray();
                else
                    return;
            }

            foreach (Action<Message, Group> action in actions)
                action.Invoke(message, group);
        }

        private readonly List<Action<ContactGroup>> _groupJoinedActions = new List<Action<ContactGroup>>();

        event Action<ContactGroup> IMessenger.GroupJoinedEvent
        {
            add
            {
                lock (_groupJoinedActions)
                    _groupJoinedActions.Add(value);
            }
            remove
            {
                lock (_groupJoinedActions)
                    _groupJoinedActions.Remove(value);
            }
        }

        private void RaiseGroupJoinedEvent(ContactGroup group)
        {
            Action<ContactGroup>[] actions;
            lock (_groupJoinedActions)
            {
                if (_groupJoinedActions.Count > 0)
                    actions = _groupJoinedActions.ToArray();
                else
                    return;
            }

            foreach (Action<ContactGroup> action in actions)
                action.Invoke(group);
        }

        private readonly List<Action<long>> _groupLeavedActions = new List<Action<long>>();

        event Action<long> IMessenger.GroupLeavedEvent
        {
            add
            {
                lock (_groupLeavedActions)
                    _groupLeavedActions.Add(value);
            }
            remove
            {
                lock (_groupLeavedActions)
                    _groupLeavedActions.Remove(value);
            }
        }

        /// <summary>
        /// Only the id is passed, because by the time this runs the group has already been removed
        /// from _groups.
        /// </summary>
        private void RaiseGroupLeavedEvent(long groupId)
        {
            Action<long>[] actions;
            lock (_groupLeavedActions)
            {
                if (_groupLeavedActions.Count > 0)
                    actions = _groupLeavedActions.ToArray();
                else
                    return;
            }

            foreach (Action<long> action in actions)
                action.Invoke(groupId);
        }

        private readonly List<Action<ContactGroup, Contact>> _groupJoinedByContactActions = new List<Action<ContactGroup, Contact>>();

        event Action<ContactGroup, Contact> IMessenger.GroupJoinedByContactEvent
        {
            add
            {
                lock (_groupJoinedByContactActions)
                    _groupJoinedByContactActions.Add(value);
            }
            remove
            {
                lock (_groupJoinedByContactActions)
                    _groupJoinedByContactActions.Remove(value);
            }
        }

        private void RaiseGroupJoinedByContactEvent(ContactGroup group, Contact contact)
        {
            Action<ContactGroup, Contact>[] actions;
            lock (_groupJoinedByContactActions)
            {
                if (_groupJoinedByContactActions.Count > 0)
                    actions = _groupJoinedByContactActions.ToArray();
                else
                    return;
            }

            foreach (Action<ContactGroup, Contact> action in actions)
                action.Invoke(group, contact);
        }

        private readonly List<Action<ContactGroup, long>> _groupLeavedByContactActions = new List<Action<ContactGroup, long>>();

        event Action<ContactGroup, long> IMessenger.GroupLeavedByContactEvent
        {
            add
            {
                lock (_groupLeavedByContactActions)
                    _groupLeavedByContactActions.Add(value);
            }
            remove
            {

                lock (_groupLeavedByContactActions)
                    _groupLeavedByContactActions.Remove(value);
            }
        }

        /// <summary>
        /// The contact is given as an id. This is raised even when that id was not in the group's
        /// member list.
        /// </summary>
        private void RaiseGroupLeavedByContactEvent(ContactGroup group, long contactId)
        {
            Action<ContactGroup, long>[] actions;
            lock (_groupLeavedByContactActions)
            {
                if (_groupLeavedByContactActions.Count > 0)
                    actions = _groupLeavedByContactActions.ToArray();
                else
                    return;
            }

            foreach (Action<ContactGroup, long> action in actions)
                action.Invoke(group, contactId);
        }

        private readonly List<Action<string>> _corpTagChangedActions = new List<Action<string>>();

        event Action<string> IMessenger.CorpTagChangedEvent
        {
            add
            {
                lock (_corpTagChangedActions)
                    _corpTagChangedActions.Add(value);
            }
            remove
            {
                lock (_corpTagChangedActions)
                    _corpTagChangedActions.Remove(value);
            }
        }

        private void RaiseCorpTagChangedEvent(string corpTag)
        {
            Action<string>[] actions;
            lock (_corpTagChangedActions)
            {
                if (_corpTagChangedActions.Count > 0)
                    actions = _corpTagChangedActions.ToArray();
                else
                    return;
            }

            foreach (Action<string> action in actions)
                action.Invoke(corpTag);
        }

        private readonly List<Action<int>> _corpTierChangedActions = new List<Action<int>>();

        event Action<int> IMessenger.CorpTierChangedEvent
        {
            add
            {
                lock (_corpTierChangedActions)
                    _corpTierChangedActions.Add(value);
            }
            remove
            {
                lock (_corpTierChangedActions)
                    _corpTierChangedActions.Remove(value);
            }
        }

        private void RaiseCorpTierChangedEvent(int corpTier)
        {
            Action<int>[] actions;
            lock (_corpTierChangedActions)
            {
                if (_corpTierChangedActions.Count > 0)
                    actions = _corpTierChangedActions.ToArray();
                else
                    return;
            }

            foreach (Action<int> action in actions)
                action.Invoke(corpTier);
        }

        private readonly List<Action<int>> _leagueChangedActions = new List<Action<int>>();

        event Action<int> IMessenger.LeagueChangedEvent
        {
            add { lock (_leagueChangedActions) _leagueChangedActions.Add(value); }
            remove { lock (_leagueChangedActions) _leagueChangedActions.Remove(value); }
        }

        private void RaiseLeagueChangedEvent(int league)
        {
            Action<int>[] actions;
            lock (_leagueChangedActions)
            {
                if (_leagueChangedActions.Count > 0)
                    actions = _leagueChangedActions.ToArray();
                else
                    return;
            }

            foreach (var action in actions)
                action.Invoke(league);
        }

        private readonly List<Action<string>> _avatarChangedActions = new List<Action<string>>();

        event Action<string> IMessenger.AvatarChangedEvent
        {
            add
            {
                lock (_avatarChangedActions)
                    _avatarChangedActions.Add(value);
            }
            remove
            {
                lock (_avatarChangedActions)
                    _avatarChangedActions.Remove(value);
            }
        }

        private void RaiseAvatarChangedEvent(string avatarUrl)
        {
            Action<string>[] actions;
            lock (_avatarChangedActions)
            {
                if (_avatarChangedActions.Count > 0)
                    actions = _avatarChangedActions.ToArray();
                else
                    return;
            }

            foreach (Action<string> action in actions)
                action.Invoke(avatarUrl);
        }

        #endregion

        /// <summary>
        /// Every outgoing command goes through the event manager under this interface.
        /// </summary>
        private IMessengerCommander MessengerCommander => _eventManager;

        /// <summary>
        /// Attaches one handler for each server event. Unsubscribe must detach exactly the same
        /// handlers, so the two lists have to change together. Calling Subscribe twice without
        /// Unsubscribe would attach each handler again.
        /// </summary>
        public void Subscribe()
        {
            _eventManager.NicknameChangedEvent += OnNicknameChanged;
            _eventManager.BannedEvent += OnBanned;
            _eventManager.ColorChangedEvent += OnColorChanged;
            _eventManager.ReceivePersonalMessageEvent += ReceivePersonalMessage;
            _eventManager.ReceiveGroupMessageEvent += ReceiveGroupMessage;
            _eventManager.GroupJoinedEvent += OnGroupJoined;
            _eventManager.GroupLeavedEvent += OnGroupLeaved;
            _eventManager.GroupJoinedByContactEvent += OnGroupJoinedByContact;
            _eventManager.GroupLeavedByContactEvent += OnGroupLeavedByContact;
            _eventManager.FriendAddedEvent += OnFriendAdded;
            _eventManager.FriendRemovedEvent += OnFriendRemoved;
            _eventManager.FriendAttachedEvent += OnFriendAttached;
            _eventManager.FriendDettachedEvent += OnFriendDettached;
            _eventManager.CorpTagChangedEvent += OnCorpTagChanged;
            _eventManager.CorpTierChangedEvent += OnCorpTierChanged;
            _eventManager.LeagueChangedEvent += OnLeagueChanged;
            _eventManager.AvatarUrlChangedEvent += OnAvatarUrlChanged;
        }

        public void Unsubscribe()
        {
            _eventManager.NicknameChangedEvent -= OnNicknameChanged;
            _eventManager.BannedEvent -= OnBanned;
            _eventManager.ColorChangedEvent -= OnColorChanged;
            _eventManager.ReceivePersonalMessageEvent -= ReceivePersonalMessage;
            _eventManager.ReceiveGroupMessageEvent -= ReceiveGroupMessage;
            _eventManager.GroupJoinedEvent -= OnGroupJoined;
            _eventManager.GroupLeavedEvent -= OnGroupLeaved;
            _eventManager.GroupJoinedByContactEvent -= OnGroupJoinedByContact;
            _eventManager.GroupLeavedByContactEvent -= OnGroupLeavedByContact;
            _eventManager.FriendAddedEvent -= OnFriendAdded;
            _eventManager.FriendRemovedEvent -= OnFriendRemoved;
            _eventManager.FriendAttachedEvent -= OnFriendAttached;
            _eventManager.FriendDettachedEvent -= OnFriendDettached;
            _eventManager.CorpTagChangedEvent -= OnCorpTagChanged;
            _eventManager.CorpTierChangedEvent -= OnCorpTierChanged;
            _eventManager.LeagueChangedEvent -= OnLeagueChanged;
            _eventManager.AvatarUrlChangedEvent -= OnAvatarUrlChanged;
        }

        public long ContactId => _contactId;

        public string Nickname => _nickname;

        public string CorpTag => _corpTag;

        public DateTime BannedTill => _bannedTill;

        public int TextColor => _textColor;

        public int League => _league;

        public string AvatarUrl => _avatarUrl;

        /// <summary>
        /// Returns a new array on every call, so callers cannot change the friend list through it.
        /// </summary>
        public Contact[] Friends => _friends.ToArray();

        /// <summary>
        /// Returns the live dictionary, not a copy. Callers see later changes and can change it.
        /// </summary>
        public IDictionary<long, bool> FriendsOnlineStatus => _friendsOnlineStatus;

        /// <summary>
        /// Returns null when the id is not a friend.
        /// </summary>
        public Contact GetFriend(long contactId) => _friends.FirstOrDefault(value => value.ContactId == contactId);

        public ContactGroup[] GetGroups() => _groups.ToArray();

        public ContactGroup[] GetPublicGroups() => _groups.Where(value => !value.Private).ToArray();

        public ContactGroup[] GetPrivateGroups() => _groups.Where(value => value.Private).ToArray();

        /// <summary>
        /// SingleOrDefault returns null when nothing matches and throws InvalidOperationException
        /// if two groups have the same id. OnGroupJoined's duplicate check keeps ids unique for
        /// groups added after construction.
        /// </summary>
        public ContactGroup GetGroup(long groupId) => _groups.SingleOrDefault(value => value.GroupId == groupId);

        public ContactGroup GetGroup(string uniqueId) => _groups.SingleOrDefault(value => value.UniqueId == uniqueId);

        void IMessenger.ChangeNickname(string nickname)
        {
            MessengerCommander.ChangeNickname(nickname);
        }

        void IMessenger.ChangeColor(int color)
        {
            MessengerCommander.ChangeColor(color);
        }

        void IMessenger.PostToGroup(string text, long groupId)
        {
            MessengerCommander.PostToGroup(text, groupId);
        }

        /// <summary>
        /// Sends a personal message. On success the sent message goes through the same PostBox path
        /// as incoming ones, so MessageEvent subscribers and the cache also see their own messages.
        /// </summary>
        void IMessenger.PostToContact(string text, long receiverId, Callback<MessagePostConfirmation> callback)
        {
            // Posting to one's own id returns at once and never calls the callback.
            if (receiverId == _contactId)
                return;

            MessengerCommander.PostToContact(text, receiverId, result =>
            {
                // Builds the Message locally from the current profile fields plus the server's
                // timestamp. Profile changes that arrive after sending therefore do not change
                // this copy.
                if (result.Succeed)
                    _postBox.ReceiveOwnMessage(new Message
                    {
                        Sender = new Contact
                        {
                            ContactId = _contactId,
                            Nickname = _nickname,
                            CorpTag = _corpTag,
                            CorpTier = _corpTier,
                            TextColor = _textColor,
                            AvatarUrl = _avatarUrl,
                            League = _league
                        },
                        DateTime = result.Value.DateTime,
                        Text = text
                    }, receiverId);
                // The caller's callback runs after the own message has been recorded, and it may
                // be null here, unlike in the other commands.
                callback?.Invoke(result);
            });
        }

        /// <summary>
        /// Public counterpart of RemoveFriend. The callback must not be null, because every path
        /// invokes it directly.
        /// </summary>
        public void AddFriend(long friendId, Callback<Contact> callback)
        {
            // Adding oneself is rejected at once with an error result and no server request.
            if (friendId == _contactId)
            {
                callback.Invoke(new Result<Contact>
                {
                    Error = "Invalid friendId. Requested is " + friendId + " local is " + _contactId
                });
                return;
            }
            MessengerCommander.AddFriend(friendId, result =>
            {
                // OnFriendAdded runs before the callback, so the friend list, online status and
                // post box are already updated when the caller is notified. If the server also
                // pushes FriendAddedEvent, the duplicate check in OnFriendAdded makes the second
                // call do nothing.
                if (result.Succeed)
                    OnFriendAdded(result.Value);
                callback.Invoke(result);
            });
        }

        /// <summary>
        /// Same pattern as AddFriend: removing oneself is answered with an error at once. On
        /// success OnFriendRemoved runs before the callback.
        /// </summary>
        void IMessenger.RemoveFriend(long friendId, Callback<long> callback)
        {
            if (friendId == _contactId)
            {
                callback.Invoke(new Result<long> { Error = "Invalid friendId" });
                return;
            }
            MessengerCommander.RemoveFriend(friendId, result =>
            {
                if (result.Succeed)
                    OnFriendRemoved(result.Value);
                callback.Invoke(result);
            });
        }

        void IMessenger.FindContact(string userId, Callback<Contact> callback)
        {
            MessengerCommander.FindContact(userId, callback);
        }

        /// <summary>
        /// The mask overloads without options use FindOptions.Default.
        /// </summary>
        void IMessenger.FindContact(string mask, Callback<Contact[]> callback)
        {
            MessengerCommander.FindContact(mask, FindOptions.Default, callback);
        }

        void IMessenger.FindContact(string mask, FindOptions options, Callback<Contact[]> callback)
        {
            MessengerCommander.FindContact(mask, options, callback);
        }

        /// <summary>
        /// The filtered searches also send the user's own contact id with the request.
        /// </summary>
        void IMessenger.FindContactFiltered(string mask, FindOptions options, Callback<Contact[]> callback)
        {
            MessengerCommander.FindContactFiltered(mask, options, _contactId, callback);
        }

        /// <summary>
        /// On success the created group goes through OnGroupJoined, which adds it, opens its post
        /// box and raises GroupJoinedEvent, before the callback runs.
        /// </summary>
        void IMessenger.CreateGroup(long[] contacts, string caption, Callback<ContactGroup> callback)
        {
            MessengerCommander.CreateGroup(contacts, caption, result =>
            {
                if (result.Succeed)
                    OnGroupJoined(result.Value);
                callback.Invoke(result);
            });
        }

        /// <summary>
        /// On success OnGroupLeaved uses the id returned by the server. A later server push for the
        /// same group finds nothing and returns.
        /// </summary>
        void IMessenger.LeaveGroup(long groupId, Callback<long> callback)
        {
            MessengerCommander.LeaveGroup(groupId, result =>
            {
                if (result.Succeed)
                    OnGroupLeaved(result.Value);
                callback.Invoke(result);
            });
        }

        /// <summary>
        /// Inviting oneself is rejected without a request. On success the returned contact is added
        /// to the group given by the groupId argument.
        /// </summary>
        void IMessenger.InviteToGroup(long contactId, long groupId, Callback<Contact> callback)
        {
            if (contactId == _contactId)
            {
                callback.Invoke(new Result<Contact> { Error = "Invalid friendId" });
                return;
            }
            MessengerCommander.InviteToGroup(contactId, groupId, result =>
            {
                if (result.Succeed)
                    OnGroupJoinedByContact(groupId, result.Value);
                callback.Invoke(result);
            });
        }

        void IMessenger.FindGroup(string mask, Callback<Group[]> callback)
        {
            MessengerCommander.FindGroup(mask, FindOptions.Default, callback);
        }

        void IMessenger.FindGroup(string mask, FindOptions options, Callback<Group[]> callback)
        {
            MessengerCommander.FindGroup(mask, options, callback);
        }

        void IMessenger.FindGroupFiltered(string mask, FindOptions options, Callback<Group[]> callback)
        {
            MessengerCommander.FindGroupFiltered(mask, options, _contactId, callback);
        }

        /// <summary>
        /// Only stores the colour. No event is raised for colour changes.
        /// </summary>
        public void OnColorChanged(int color)
        {
            _textColor = color;
        }

        /// <summary>
        /// Server messages are handed to the post box, which decides whether to buffer, drop or
        /// raise them.
        /// </summary>
        private void ReceivePersonalMessage(Message message)
        {
            if (_postBox != null)
                _postBox.ReceivePersonalMessage(message);
        }

        private void ReceiveGroupMessage(Message message, long receiverId)
        {
            _postBox?.ReceiveGroupMessage(message, receiverId);
        }

        /// <summary>
        /// The new value is stored before the event is raised, so handlers reading Nickname see the
        /// new value. The corp tag, tier, league and avatar handlers below follow the same order.
        /// </summary>
        private void OnNicknameChanged(string nickname)
        {
            _nickname = nickname;
            RaiseNicknameChangedEvent(nickname);
        }

        private void OnCorpTagChanged(string corpTag)
        {
            _corpTag = corpTag;
            RaiseCorpTagChangedEvent(corpTag);
        }

        private void OnCorpTierChanged(int corpTier)
        {
            _corpTier = corpTier;
            RaiseCorpTierChangedEvent(corpTier);
        }

        private void OnLeagueChanged(int league)
        {
            _league = league;
            RaiseLeagueChangedEvent(league);
        }

        private void OnAvatarUrlChanged(string avatarUrl)
        {
            _avatarUrl = avatarUrl;
            RaiseAvatarChangedEvent(avatarUrl);
        }

        /// <summary>
        /// Only stores the ban end time. No event is raised for it.
        /// </summary>
        private void OnBanned(DateTime dateTill)
        {
            _bannedTill = dateTill;
        }

        /// <summary>
        /// A group id that is already known is ignored. This covers both the CreateGroup callback
        /// and a server push for the same group.
        /// </summary>
        private void OnGroupJoined(ContactGroup group)
        {
            if (_groups.Any(value => value.GroupId == group.GroupId)) return;
            _groups.Add(group);
            // Opens a post box for the group, which registers it with the cache and requests its
            // recent history.
            _postBox.AddGroupBox(group.GroupId);

            RaiseGroupJoinedEvent(group);
        }

        /// <summary>
        /// Does nothing for an unknown id.
        /// </summary>
        private void OnGroupLeaved(long groupId)
        {
            ContactGroup group = GetGroup(groupId);
            if (group == null)
                return;
            // The post box is removed before the group leaves _groups. A history response still in
            // flight then finds no group in OnGroupCorrespondence and is ignored.
            _postBox.RemoveGroupBox(groupId);
            _groups.Remove(group);

            RaiseGroupLeavedEvent(group.GroupId);
        }

        /// <summary>
        /// Ignored for an unknown group or for a contact already listed as a member.
        /// </summary>
        private void OnGroupJoinedByContact(long groupId, Contact contact)
        {
            ContactGroup group = GetGroup(groupId);
            if (group == null || group.Contacts.Any(value => value.ContactId == contact.ContactId))
                return;
            // Replaces Contacts with a new array instead of changing it in place, so arrays handed
            // out earlier keep their old contents.
            group.Contacts = group.Contacts.Union(new[] { contact }).ToArray();

            RaiseGroupJoinedByContactEvent(group, contact);
        }

        private void OnGroupLeavedByContact(long groupId, long contactId)
        {
            ContactGroup group = GetGroup(groupId);
            if (group == null)
                return;
            // Builds a filtered copy, which is the same array contents if the contact was not a
            // member.
            group.Contacts = group.Contacts.Where(value => value.ContactId != contactId).ToArray();

            RaiseGroupLeavedByContactEvent(group, contactId);
        }

        /// <summary>
        /// Called by the server event and by AddFriend. A contact whose id is already a friend is
        /// ignored.
        /// </summary>
        public void OnFriendAdded(Contact contact)
        {
            if (_friends.Any(f => f.ContactId == contact.ContactId))
                return;
            // A newly added friend is marked online until an attach or detach event says
            // otherwise.
            _friendsOnlineStatus[contact.ContactId] = true;
            _friends.Add(contact);
            // Starts the friend's post box, which requests history from the time stored in prefs
            // for this chat.
            _postBox.AddContactBox(contact.ContactId);
            RaiseFriendsAddedEvent(contact);
        }

        public void OnFriendRemoved(long contactId)
        {
            // SingleOrDefault throws if the friend list holds two entries with this id.
            Contact friend = _friends.SingleOrDefault(value => value.ContactId == contactId);
            if (friend == null)
                return;
            // Online status, post box (buffer, cache registration, saved time) and list entry are
            // all removed before subscribers are told.
            _friendsOnlineStatus.Remove(contactId);
            _postBox.RemoveContactBox(friend.ContactId);
            _friends.Remove(friend);
            RaiseFriendsDeletedEvent(friend);
        }

        /// <summary>
        /// Sets the flag for any id, whether or not it is a friend.
        /// </summary>
        public void OnFriendAttached(long friendId)
        {
            _friendsOnlineStatus[friendId] = true;
        }

        public void OnFriendDettached(long friendId)
        {
            _friendsOnlineStatus[friendId] = false;
        }

        /// <summary>
        /// A cache hit answers synchronously with the cached pack's messages. Otherwise the server
        /// is asked and CorrespondenceCallback caches and sorts the reply.
        /// </summary>
        public void GetGroupMessages(long groupId, FindMessagesOptions options, Callback<Message[]> callback)
        {
            Guid guid = CorrespondenceId.Make(groupId);
            CorrespondencePack cachedPack = _messagesCache.GetCorrespondence(guid, options);
            if (cachedPack != null)
            {
                callback.Invoke(cachedPack.Messages);
                return;
            }
            // Messages from the server path come back sorted by DateTime ascending. The cached
            // path returns them in the order the cache gives.
            MessengerCommander.GetCorrespondence(guid, options, result => CorrespondenceCallback(callback, result));
        }

        public void GetContactMessages(long contactId, FindMessagesOptions options, Callback<Message[]> callback)
        {
            // Asking for a chat with oneself returns an empty array at once, without a cache
            // lookup or request.
            if (contactId == _contactId)
            {
                callback.Invoke(new Message[0]);
                return;
            }

            // Uses the same (own id, other id) pair as PostBox, so messages cached by live
            // delivery and history requests land in the same correspondence.
            Guid guid = CorrespondenceId.Make(ContactId, contactId);
            CorrespondencePack cachedPack = _messagesCache.GetCorrespondence(guid, options);
            if (cachedPack != null)
            {
                callback.Invoke(cachedPack.Messages);
                return;
            }
            MessengerCommander.GetCorrespondence(guid, options, result => CorrespondenceCallback(callback, result));
        }

        /// <summary>
        /// Caches the whole pack first, then passes its messages to the callback sorted oldest
        /// first. If the pack has no message array, null is passed.
        /// </summary>
        private void CorrespondenceCallback(Callback<Message[]> callback, Result<CorrespondencePack> result)
        {
            if (result.Succeed)
            {
                _messagesCache.Add(result.Value);
                Message[] messages = result.Value.Messages?.OrderBy(value => value.DateTime).ToArray();
                callback.Invoke(messages);
            }
            else
            {
                // On failure only the server's error text is forwarded and nothing is cached.
                callback.Invoke(new Result<Message[]>
                {
                    Error = result.Error
                });
            }
        }

        /// <summary>
        /// Per-chat delivery gate. For each chat, _inits holds the time of the last accepted
        /// message. While a chat has no entry (its first history page has not arrived), live
        /// messages are buffered in _contactsMessages or _groupsMessages. Once the page arrives,
        /// its messages are raised, then the buffered messages newer than the page time are raised.
        /// From then on, live messages older than the stored time are dropped.
        /// </summary>
        private class PostBox
        {
            private readonly Messenger _messenger;

            /// <summary>
            /// Buffered live personal messages keyed by the other contact's id, and buffered group
            /// messages keyed by group id. These are used only until that chat is initialized.
            /// </summary>
            private readonly Dictionary<long, Message[]> _contactsMessages = new Dictionary<long, Message[]>();
            private readonly Dictionary<long, Message[]> _groupsMessages = new Dictionary<long, Message[]>();
            /// <summary>
            /// Last accepted message time per correspondence Guid. An entry exists only after the
            /// initial history page has been received.
            /// </summary>
            private readonly Dictionary<Guid, DateTime> _inits = new Dictionary<Guid, DateTime>();

            /// <summary>
            /// Opens a box for every group and friend known at construction. Each box sends its own
            /// history request.
            /// </summary>
            internal PostBox(Messenger messenger)
            {
                _messenger = messenger;
                foreach (ContactGroup group in messenger._groups)
                {
                    AddGroupBox(group.GroupId);
                }
                foreach (Contact friend in messenger.Friends)
                {
                    AddContactBox(friend.ContactId);
                }
            }

            private IMessengerPrefs Prefs => _messenger._prefs;

            internal void ReceivePersonalMessage(Message message)
            {
                Contact friend = _messenger.GetFriend(message.Sender.ContactId);
                // Messages from anyone who is not currently a friend are dropped.
                if (friend == null)
                    return;
                ReceiveMessage(message, message.Sender.ContactId);
            }

            /// <summary>
            /// No friend check here, so a message sent to a non-friend takes the same path. Without
            /// an initialized box it only joins the buffer.
            /// </summary>
            internal void ReceiveOwnMessage(Message message, long receiverId)
            {
                ReceiveMessage(message, receiverId);
            }

            private void ReceiveMessage(Message message, long otherContactId)
            {
                Guid guid = CorrespondenceId.Make(_messenger.ContactId, otherContactId);
                // Adapts the personal event to Receive's (message, parameter) shape. The parameter
                // is the peer id, so T is long here.
                Receive(message, otherContactId, guid, _contactsMessages, (m, id) => { _messenger.RaisePersonMessageEvent(new MessageEventArgs(m, id)); }, otherContactId);
            }

            /// <summary>
            /// Messages for a group not in _groups are dropped. For groups, T is the group object
            /// passed to GroupMessageEvent.
            /// </summary>
            internal void ReceiveGroupMessage(Message message, long groupId)
            {
                ContactGroup group = _messenger.GetGroup(groupId);
                if (group == null)
                    return;
                Guid guid = CorrespondenceId.Make(groupId);
                Receive(message, groupId, guid, _groupsMessages, _messenger.RaiseGroupMessageEvent, group);
            }

            /// <summary>
            /// Shared by personal and group delivery. Only the storage dictionary, the event and
            /// its extra argument differ.
            /// </summary>
            private void Receive<T>(Message message, long otherContactOrGroupId, Guid guid, IDictionary<long, Message[]> messageStorage, Action<Message, T> eventAction, T actionParam)
            {
                // An initialized chat accepts a message whose DateTime is equal to or later than
                // the stored time. Example: stored 12:00 means 12:00 and 12:05 are accepted and
                // 11:59 is dropped silently.
                if (_inits.TryGetValue(guid, out DateTime dateTime))
                    if (message.DateTime >= dateTime)
                    {
                        // The message is cached and its time is saved to prefs and _inits before
                        // handlers run. Handlers reading the cache therefore already find it, and
                        // the next accepted message must be at least this late.
                        _messenger._messagesCache.AddWithCheck(guid, message);
                        Prefs.SetDateTime(guid, message.DateTime);
                        _inits[guid] = message.DateTime;
                        eventAction.Invoke(message, actionParam);
                    }
                    else
                        return;
                else
                {
                    // A chat that is not initialized appends the message to its buffer in arrival
                    // order. ParseMessages sorts the buffer later.
                    var messages = new[] { message };
                    if (messageStorage.TryGetValue(otherContactOrGroupId, out Message[] earlyReceivedMessages))
                    {
                        earlyReceivedMessages = earlyReceivedMessages.Concat(messages).ToArray();
                        messageStorage[otherContactOrGroupId] = earlyReceivedMessages;
                    }
                    else
                        messageStorage.Add(otherContactOrGroupId, messages);
                }
            }

            /// <summary>
            /// Registers the group's correspondence with the cache and asks for up to 10 messages,
            /// sorted ascending, from the current UTC time. Failed requests are ignored, so the
            /// group stays uninitialized and keeps buffering.
            /// </summary>
            internal void AddGroupBox(long groupId)
            {
                Guid guid = CorrespondenceId.Make(groupId);
                _messenger._messagesCache.Register(guid);

                var options = new FindMessagesOptions { Sort = SortEnum.Ascending, From = DateTime.UtcNow, Take = 10 };
                _messenger.MessengerCommander.GetCorrespondence(guid, options, result =>
                {
                    if (result.Succeed)
                        OnGroupCorrespondence(groupId, result.Value);
                });
            }

            internal void AddContactBox(long contactId)
            {
                Guid guid = CorrespondenceId.Make(_messenger.ContactId, contactId);
                _messenger._messagesCache.Register(guid);

                // Unlike groups, personal chats resume from the time saved in prefs for this Guid,
                // which Receive and OnContactCorrespondence keep advancing.
                var options = new FindMessagesOptions { Sort = SortEnum.Ascending, From = Prefs.GetDateTime(guid), Take = 10 };
                _messenger.MessengerCommander.GetCorrespondence(guid, options, result =>
                {
                    if (result.Succeed)
                        OnContactCorrespondence(contactId, result.Value);
                });
            }

            /// <summary>
            /// Clears the buffer, cache registration, saved prefs time and init entry. Messages
            /// arriving for this id afterwards would be buffered again.
            /// </summary>
            internal void RemoveGroupBox(long groupId)
            {
                _groupsMessages.Remove(groupId);
                Guid guid = CorrespondenceId.Make(groupId);
                _messenger._messagesCache.Unregister(guid);
                Prefs.ResetDateTime(guid);
                _inits.Remove(guid);
            }

            /// <summary>
            /// Same cleanup as RemoveGroupBox, for the (own id, contact id) chat.
            /// </summary>
            internal void RemoveContactBox(long contactId)
            {
                _contactsMessages.Remove(contactId);
                Guid guid = CorrespondenceId.Make(_messenger.ContactId, contactId);
                _messenger._messagesCache.Unregister(guid);
                Prefs.ResetDateTime(guid);
                _inits.Remove(guid);
            }

            private void OnGroupCorrespondence(long groupId, CorrespondencePack pack)
            {
                // Drops a reply that arrives after the group was left.
                ContactGroup group = _messenger.GetGroup(groupId);
                if (group == null)
                    return;

                // The pack time becomes the chat's starting point, both in prefs and in _inits.
                // That ends buffering for this chat.
                _messenger._messagesCache.Add(pack);

                Prefs.SetDateTime(pack.Guid, pack.DateTime);
                _inits.AddOrReplace(pack.Guid, pack.DateTime);

                // History messages are raised oldest first before any buffered live messages.
                if (pack.Messages != null && pack.Messages.Length > 0)
                {
                    foreach (Message message in pack.Messages.OrderBy(value => value.DateTime))
                        _messenger.RaiseGroupMessageEvent(message, group);
                }
                // Buffered messages are then raised only if they are strictly newer than the pack
                // time.
                ParseMessages(pack.Guid, group.GroupId, pack.DateTime, _groupsMessages, message => _messenger.RaiseGroupMessageEvent(message, group));
            }

            private void OnContactCorrespondence(long contactId, CorrespondencePack pack)
            {
                Contact contact = _messenger.GetFriend(contactId);
                // Drops a reply that arrives after the friend was removed.
                if (contact == null)
                    return;

                _messenger._messagesCache.Add(pack);

                Prefs.SetDateTime(pack.Guid, pack.DateTime);
                _inits.AddOrReplace(pack.Guid, pack.DateTime);

                if (pack.Messages != null && pack.Messages.Length > 0)
                {
                    foreach (Message message in pack.Messages.OrderBy(value => value.DateTime))
                        _messenger.RaisePersonMessageEvent(new MessageEventArgs(message, contact.ContactId));
                }
                ParseMessages(pack.Guid, contactId, pack.DateTime, _contactsMessages, message => _messenger.RaisePersonMessageEvent(new MessageEventArgs(message, contact.ContactId)));
            }

            /// <summary>
            /// Does nothing if nothing was buffered for this id. The buffer entry is removed before
            /// raising, so it is handled only once.
            /// </summary>
            private void ParseMessages(Guid guid, long id, DateTime dateTime, IDictionary<long, Message[]> dictionary, Action<Message> eventAction)
            {
                if (!dictionary.TryGetValue(id, out Message[] earlyReceivedMessages))
                    return;
                dictionary.Remove(id);
                // Example: pack time 12:00 with buffered messages at 12:01, 11:59 and 12:00 raises
                // only 12:01. Buffered messages with a time equal to the pack time are skipped
                // here, while Receive accepts equal times. Flushed messages are cached but do not
                // advance _inits or prefs.
                foreach (Message message in earlyReceivedMessages.OrderBy(value => value.DateTime).Where(message => message.DateTime > dateTime))
                {
                    _messenger._messagesCache.AddWithCheck(guid, message);
                    eventAction.Invoke(message);
                }
            }
        }
    }
}
