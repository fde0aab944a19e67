/*
 * Lists messenger operations as calls with callbacks, matching the IMessenger calls of the same
 * names but without that interface's events, state properties, or friend and group getters.
 */
using System;
using Comfort.Common;
using SA.Messenger.Models;

namespace SA.Messenger.Common
{
    //protocol for commander between user and messenger
    public interface IMessengerCommander
    {
        void ChangeNickname(string nickname);
        void ChangeColor(int color);
        void PostToGroup(string text, long groupId);
        void PostToContact(string text, long contactId, Callback<MessagePostConfirmation> callback);

        void AddFriend(long friendId, Callback<Contact> callback);
        void RemoveFriend(long friendId, Callback<long> callback);
        void FindContact(string userId, Callback<Contact> callback);
        /// <summary>
        /// Only the options form of the mask search is here; the overload of IMessenger without
        /// options has no counterpart.
        /// </summary>
        void FindContact(string mask, FindOptions options, Callback<Contact[]> callback);
        /// <summary>
        /// The filtered finds take an extra contactId that IMessenger's versions lack, so a caller
        /// forwarding from IMessenger has to supply that id itself.
        /// </summary>
        void FindContactFiltered(string mask, FindOptions options, long contactId,  Callback<Contact[]> callback);

        void CreateGroup(long[] contacts, string caption, Callback<ContactGroup> callback);
        void LeaveGroup(long groupId, Callback<long> callback);
        void InviteToGroup(long contactId, long groupId, Callback<Contact> callback);

        void FindGroup(string mask, FindOptions options, Callback<Group[]> callback);
        void FindGroupFiltered(string mask, FindOptions options, long contactId, Callback<Group[]> callback);

        /// <summary>
        /// GetCorrespondence has no IMessenger counterpart; it addresses a conversation by Guid and
        /// returns a CorrespondencePack.
        /// </summary>
        void GetCorrespondence(Guid groupGuid, FindMessagesOptions options, Callback<CorrespondencePack> callback);
    }
}
