/*
 * Declares the client-side messenger: state for the current contact, events raised when that
 * state, friends, groups or messages change, and calls that post, manage friends and groups, and
 * search. Friend and group getters return their values directly. Posting to a contact, fetching
 * messages, adding or removing friends, finding and group changes take a Callback typed with their
 * result. ChangeNickname, ChangeColor and PostToGroup return nothing and take no callback.
 */
using System;
using System.Collections.Generic;
using Comfort.Common;
using SA.Messenger.Models;

namespace SA.Messenger.Client
{
    public interface IMessenger
    {
        event Action<string> NicknameChangedEvent;
        /// <summary>
        /// The friend events carry arrays, so one raise can cover several contacts.
        /// </summary>
        event Action<Contact[]> FriendsAddedEvent;
        event Action<Contact[]> FriendsDeletedEvent;
        event Action<ContactGroup> GroupJoinedEvent;
        /// <summary>
        /// Leave events carry only a long id, while join events carry the full ContactGroup; the
        /// by-contact variants also carry the contact or its id.
        /// </summary>
        event Action<long> GroupLeavedEvent;
        event Action<ContactGroup, Contact> GroupJoinedByContactEvent;
        event Action<ContactGroup, long> GroupLeavedByContactEvent;
        /// <summary>
        /// MessageEvent wraps its data in MessageEventArgs, whereas GroupMessageEvent passes a
        /// Message together with its Group.
        /// </summary>
        event Action<MessageEventArgs> MessageEvent;
        event Action<Message, Group> GroupMessageEvent;
        event Action<string> CorpTagChangedEvent;

        long      ContactId { get; }
        string    Nickname  { get; }
        DateTime  BannedTill { get; }
        /// <summary>
        /// TextColor is a plain int, the same type that ChangeColor takes and that the
        /// ColorConstants values use.
        /// </summary>
        int       TextColor { get; }
        int       League    { get; }
        string    AvatarUrl { get; }
        
        void ChangeNickname(string nickname);
        void ChangeColor(int color);
        void PostToGroup(string text, long groupId);
        /// <summary>
        /// Of the two post calls, only PostToContact reports back, through a
        /// MessagePostConfirmation callback.
        /// </summary>
        void PostToContact(string text, long contactId, Callback<MessagePostConfirmation> callback);
        /// <summary>
        /// Both message getters take FindMessagesOptions to shape the query and deliver the found
        /// Message array through the callback.
        /// </summary>
        void GetGroupMessages(long groupId, FindMessagesOptions options, Callback<Message[]> callback);
        void GetContactMessages(long contactId, FindMessagesOptions options, Callback<Message[]> callback);

        //Friends
        IDictionary<long, bool> FriendsOnlineStatus { get; }
        /// <summary>
        /// Friends is returned directly as an array, and FriendsOnlineStatus above maps each
        /// contact id to a bool.
        /// </summary>
        Contact[] Friends { get; }
        Contact GetFriend(long contactId);
        /// <summary>
        /// AddFriend's callback receives the full Contact, while RemoveFriend's receives only a
        /// long id.
        /// </summary>
        void AddFriend(long friendId, Callback<Contact> callback);
        void RemoveFriend(long friendId, Callback<long> callback);

        //Find
        void FindContact(string userId, Callback<Contact> callback);
        /// <summary>
        /// This overload and the userId one both take a string first, so the compiler tells them
        /// apart only by the Callback's type; a null callback literal therefore matches both and is
        /// ambiguous.
        /// </summary>
        void FindContact(string mask, Callback<Contact[]> callback);
        void FindContact(string mask, FindOptions options, Callback<Contact[]> callback);
        /// <summary>
        /// FindContactFiltered has the same shape as FindContact; the commander's version adds a
        /// contactId.
        /// </summary>
        void FindContactFiltered(string mask, FindOptions options, Callback<Contact[]> callback);

        //Groups
        ContactGroup[] GetGroups();
        ContactGroup[] GetPublicGroups();
        ContactGroup[] GetPrivateGroups();
        /// <summary>
        /// A group can be looked up either by its numeric id or by its string uniqueId.
        /// </summary>
        ContactGroup GetGroup(long groupId);
        ContactGroup GetGroup(string uniqueId);
        /// <summary>
        /// Takes the member contact ids and a caption, and hands back a ContactGroup through the
        /// callback.
        /// </summary>
        void CreateGroup(long[] contacts, string caption, Callback<ContactGroup> callback);
        void LeaveGroup(long groupId, Callback<long> callback);
        void InviteToGroup(long contactId, long groupId, Callback<Contact> callback);

        //Groups find
        void FindGroup(string mask, Callback<Group[]> callback);
        /// <summary>
        /// Group searches yield Group arrays, not the ContactGroup type that GetGroups returns.
        /// </summary>
        void FindGroup(string mask, FindOptions options, Callback<Group[]> callback);
        void FindGroupFiltered(string mask, FindOptions options, Callback<Group[]> callback);

        /// <summary>
        /// The tier and league changes carry an int, matching the int League property, and the
        /// avatar change carries a string, like AvatarUrl.
        /// </summary>
        event Action<int> CorpTierChangedEvent;
        event Action<int> LeagueChangedEvent;
        event Action<string> AvatarChangedEvent;
    }
}
