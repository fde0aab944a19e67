/*
 * Relays messenger traffic in both directions through events and keeps no state beyond its
 * subscriber lists. The On methods raise notification events, such as profile, ban, friend and
 * group changes and incoming messages, so that the code producing updates can reach every
 * subscriber. The second set of methods turns outgoing requests, such as posting, searching and
 * managing groups, into events and passes the caller's Callback along so the subscribed handler
 * can deliver the result. Every method invokes its event only when it has a subscriber; otherwise
 * the call does nothing. Handlers run synchronously on the calling thread, in the order they
 * subscribed.
 */
using Comfort.Common;
using SA.Messenger.Common;
using SA.Messenger.Models;
using System;

namespace SA.Messenger.Client
{
    public class EventManager : IMessengerCommander
    {
        /// <summary>
        /// Notification events carry the arguments exactly as they were passed to the matching On
        /// method, with no checking or conversion here.
        /// </summary>
        public event Action<string> NicknameChangedEvent;
        
        /// <summary>
        /// The DateTime given to OnBanned is forwarded unchanged, so its Kind and time zone are
        /// whatever the caller supplied.
        /// </summary>
        public event Action<DateTime> BannedEvent;
        
        public event Action<int> ColorChangedEvent;
        
        public event Action<Message> ReceivePersonalMessageEvent;
        
        public event Action<ContactGroup> GroupJoinedEvent;
        
        public event Action<long> GroupLeavedEvent;
        
        public event Action<long, Contact> GroupJoinedByContactEvent;
        
        public event Action<long, long> GroupLeavedByContactEvent;
        
        public event Action<Contact> FriendAddedEvent;
        
        public event Action<long> FriendRemovedEvent;
        
        public event Action<long> FriendAttachedEvent;
        
        public event Action<long> FriendDettachedEvent;
        
        public event Action<string> CorpTagChangedEvent;
        
        public event Action<int> CorpTierChangedEvent;
        
        public event Action<int> LeagueChangedEvent;
        
        public event Action<string> AvatarUrlChangedEvent;
        
        /// <summary>
        /// Group messages carry the group id next to the message, while personal messages carry
        /// only the message.
        /// </summary>
        public event Action<Message, long> ReceiveGroupMessageEvent;


        /// <summary>
        /// The null-conditional invoke drops the notification without error when nothing has
        /// subscribed. With several handlers each runs in turn, and an exception from one stops the
        /// later ones and surfaces in the caller.
        /// </summary>
        public void OnNicknameChanged(string nickname) => NicknameChangedEvent?.Invoke(nickname);
        
        public void OnBanned(DateTime bannedTill) => BannedEvent?.Invoke(bannedTill);
        
        public void OnColorChanged(int color) => ColorChangedEvent?.Invoke(color);
        
        public void OnReceivePersonalMessage(Message message) => ReceivePersonalMessageEvent?.Invoke(message);
        
        public void OnGroupJoined(ContactGroup group) => GroupJoinedEvent?.Invoke(group);
        
        public void OnGroupLeaved(long groupId) => GroupLeavedEvent?.Invoke(groupId);
        
        public void OnGroupJoinedByContact(long groupId, Contact contact) => GroupJoinedByContactEvent?.Invoke(groupId, contact);
        
        public void OnGroupLeavedByContact(long groupId, long contactId) => GroupLeavedByContactEvent?.Invoke(groupId, contactId);
        
        public void OnFriendAdded(Contact contact) => FriendAddedEvent?.Invoke(contact);
        
        public void OnFriendRemoved(long friendId) => FriendRemovedEvent?.Invoke(friendId);
        
        public void OnFriendAttached(long friendId) => FriendAttachedEvent?.Invoke(friendId);
        
        public void OnFriendDettached(long friendId) => FriendDettachedEvent?.Invoke(friendId);
        
        public void OnCorpTagChanged(string corpTag) => CorpTagChangedEvent?.Invoke(corpTag);
        
        public void OnCorpTierChanged(int tier) => CorpTierChangedEvent?.Invoke(tier);
        
        public void OnLeagueChanged(int league) => LeagueChangedEvent?.Invoke(league);
        
        public void OnAvatarUrlChanged(string avatarUrl) => AvatarUrlChangedEvent?.Invoke(avatarUrl);

        public void OnReceiveGroupMessage(Message message, long groupId) => ReceiveGroupMessageEvent?.Invoke(message, groupId);
        
        /// <summary>
        /// Request events: the subscribed handler is what actually carries out the request, and
        /// this class only forwards the arguments.
        /// </summary>
        public event Action<string> ChangeNicknameEvent;
        
        public event Action<int> ChangeColorEvent;
        
        public event Action<string, long> PostToGroupEvent;
        
        /// <summary>
        /// Requests that take a Callback pass it to the handler untouched, and the handler is the
        /// only party that can invoke it with a result.
        /// </summary>
        public event Action<string, long, Callback<MessagePostConfirmation>> PostToContactEvent;
        
        public event Action<long, Callback<Contact>> AddFriendEvent;
        
        public event Action<long, Callback<long>> RemoveFriendEvent;
        
        public event Action<string, Callback<Contact>> FindContactEvent;

        public event Action<string, FindOptions, Callback<Contact[]>> FindContactMaskEvent;
        
        public event Action<string, FindOptions, long, Callback<Contact[]>> FindContactFilteredEvent;
        
        /// <summary>
        /// The contacts array reused by the handler is the caller's own reference, so later changes
        /// the caller makes to it are visible to the handler.
        /// </summary>
        public event Action<long[], string, Callback<ContactGroup>> CreateGroupEvent;
        
        public event Action<long, Callback<long>> LeaveGroupEvent;
        
        public event Action<long, long, Callback<Contact>> InviteToGroupEvent;
        
        public event Action<string, FindOptions, Callback<Group[]>> FindGroupEvent;
        
        public event Action<string, FindOptions, long, Callback<Group[]>> FindGroupFilteredEvent;
        
        public event Action<Guid, FindMessagesOptions, Callback<CorrespondencePack>> GetCorrespondenceEvent;
        
        public event Action<string, Callback<ContactDetailsWithStatus>> AttachMessengerEvent;
        
        /// <summary>
        /// Detaching takes no Callback, so the caller gets no result or confirmation through this
        /// path.
        /// </summary>
        public event Action<string> DetachMessengerEvent;


        public void ChangeNickname(string nickname) => ChangeNicknameEvent?.Invoke(nickname);
        
        public void ChangeColor(int color) => ChangeColorEvent?.Invoke(color);
        
        // Contact actions
        public void PostToGroup(string text, long groupId) => PostToGroupEvent?.Invoke(text, groupId);
        
        /// <summary>
        /// With no PostToContactEvent subscriber, this class never invokes the callback, so a
        /// caller that waits for the confirmation gets nothing back.
        /// </summary>
        public void PostToContact(string text, long contactId, Callback<MessagePostConfirmation> callback) => PostToContactEvent?.Invoke(text, contactId, callback);
        
        public void AddFriend(long friendId, Callback<Contact> callback) => AddFriendEvent?.Invoke(friendId, callback);
        
        public void RemoveFriend(long friendId, Callback<long> callback) => RemoveFriendEvent?.Invoke(friendId, callback);
        
        public void FindContact(string userId, Callback<Contact> callback) => FindContactEvent?.Invoke(userId, callback);

        /// <summary>
        /// This mask search is routed to FindContactMaskEvent, separate from the single-user lookup
        /// above, so the two overloads can have different handlers.
        /// </summary>
        public void FindContact(string mask, FindOptions options, Callback<Contact[]> callback) => FindContactMaskEvent?.Invoke(mask, options, callback);
        
        /// <summary>
        /// The filtered variant adds a contactId next to mask and options, and the handler alone
        /// decides how that id narrows the results.
        /// </summary>
        public void FindContactFiltered(string mask, FindOptions options, long contactId, Callback<Contact[]> callback) => FindContactFilteredEvent?.Invoke(mask, options, contactId, callback);

        //Group actions
        public void CreateGroup(long[] contacts, string caption, Callback<ContactGroup> callback) => CreateGroupEvent?.Invoke(contacts, caption, callback);
        
        public void LeaveGroup(long groupId, Callback<long> callback) => LeaveGroupEvent?.Invoke(groupId, callback);
        
        public void InviteToGroup(long contactId, long groupId, Callback<Contact> callback) => InviteToGroupEvent?.Invoke(contactId, groupId, callback);
        
        public void FindGroup(string mask, FindOptions options, Callback<Group[]> callback) => FindGroupEvent?.Invoke(mask, options, callback);
        
        public void FindGroupFiltered(string mask, FindOptions options, long contactId, Callback<Group[]> callback) => FindGroupFilteredEvent?.Invoke(mask, options, contactId, callback);

        /// <summary>
        /// Correspondence is looked up by a Guid rather than the long group ids the other group
        /// methods use.
        /// </summary>
        public void GetCorrespondence(Guid groupGuid, FindMessagesOptions options, Callback<CorrespondencePack> callback) => GetCorrespondenceEvent?.Invoke(groupGuid, options, callback);
        
        public void AttachMessenger(string profileId, Callback<ContactDetailsWithStatus> callback) => AttachMessengerEvent?.Invoke(profileId, callback);
        
        public void DetachMessenger(string profileId) => DetachMessengerEvent?.Invoke(profileId);
    }
}
