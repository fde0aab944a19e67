/*
 * Defines the MessagePack wire contracts exchanged between a client and the frontend, as nested
 * classes grouped inside one sealed container. Notifications such as nickname, ban, colour,
 * friend, group, corporation, league and avatar changes each carry a small payload and implement
 * plain INetworkMessage. Requests that expect an answer implement INetworkMessageWithResponse<T>,
 * whose type argument names the matching response class. Each of those response classes derives
 * from NetworkMessageResponseSpecial and puts its payload at key 1. Serialization follows integer
 * key numbers, so both peers must agree on the same keys.
 */
using System;
using System.Xml.Serialization;

using SA.Network.Messages;

using MessagePack;

namespace SA.Shared.Protocol
{
    /// <summary>
    /// The container has no members of its own and only scopes the message types, so they are
    /// referenced as ClientToFrontendProtocol.OnBanned and so on.
    /// </summary>
    public sealed class ClientToFrontendProtocol
    {
        #region Notifications from Server

        /// <summary>
        /// MessagePackObject(false) writes members as a MessagePack array indexed by their Key
        /// numbers rather than as a map of names. Renaming a property is harmless on the wire, but
        /// changing or reusing a key number breaks compatibility with peers built against the old
        /// layout.
        /// </summary>
        [MessagePackObject(false)]
        public sealed class OnNicknameChanged : INetworkMessage
        {
            [Key(0)]
            public string Nickname { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class OnBanned : INetworkMessage
        {
            /// <summary>
            /// The only payload is the DateTime at key 0; no duration or reason travels with the
            /// ban.
            /// </summary>
            [Key(0)]
            public DateTime DateTill { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class OnColorChanged : INetworkMessage
        {
            /// <summary>
            /// Color uses the same int type as ChangeColor.Color, so a value sent in a request can
            /// come back in this notification unchanged.
            /// </summary>
            [Key(0)]
            public int Color { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class ReceivePersonalMessage : INetworkMessage
        {
            [Key(0)]
            public Messenger.Models.Message Message { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class ReceiveGroupMessage : INetworkMessage
        {
            [Key(0)]
            public Messenger.Models.Message Message { get; set; }

            /// <summary>
            /// The group id sits at key 1 after the Message, so the Message model keeps the same
            /// key 0 position as in ReceivePersonalMessage.
            /// </summary>
            [Key(1)]
            public Int64 GroupId { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class OnGroupJoined : INetworkMessage
        {
            [Key(0)]
            public Messenger.Models.ContactGroup Group { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class OnGroupLeaved : INetworkMessage
        {
            [Key(0)]
            public Int64 GroupId { get; set; }
        }

        /// <summary>
        /// A joining contact is sent as a full Contact, so the receiver can show the new member
        /// without a separate lookup.
        /// </summary>
        [MessagePackObject(false)]
        public sealed class OnGroupJoinedByContact : INetworkMessage
        {
            [Key(0)]
            public Int64 GroupId { get; set; }

            [Key(1)]
            public Messenger.Models.Contact Contact { get; set; }
        }

        /// <summary>
        /// A departure carries only the two ids, enough to remove the entry from an existing group
        /// list.
        /// </summary>
        [MessagePackObject(false)]
        public sealed class OnGroupLeavedByContact : INetworkMessage
        {
            [Key(0)]
            public Int64 GroupId { get; set; }

            [Key(1)]
            public Int64 ContactId { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class OnFriendAdded : INetworkMessage
        {
            [Key(0)]
            public Messenger.Models.Contact Contact { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class OnFriendRemoved : INetworkMessage
        {
            [Key(0)]
            public Int64 FriendId { get; set; }
        }

        /// <summary>
        /// Attached and detached friend notifications carry only the friend id, so the receiver
        /// must already know that contact to update it.
        /// </summary>
        [MessagePackObject(false)]
        public sealed class OnFriendAttached : INetworkMessage
        {
            [Key(0)]
            public Int64 FriendId { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class OnFriendDettached : INetworkMessage
        {
            [Key(0)]
            public Int64 FriendId { get; set; }
        }

        #endregion

        #region Сorporation and league

        // Notifications received from server
        #region Notifications received from server

        [MessagePackObject(false)]
        public sealed class OnCorpTagChanged : INetworkMessage
        {
            [Key(0)]
            public string CorpTag { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class OnCorpTierChanged : INetworkMessage
        {
            [Key(0)]
            public int Tier { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class OnLeagueChanged : INetworkMessage
        {
            [Key(0)]
            public int League { get; set; }
        }

        #endregion

        #endregion

        #region Avatars

        #region Notifications received from server

        /// <summary>
        /// Notification that avatar Url changed.
        /// </summary>
        [MessagePackObject(false)]
        public sealed class OnAvatarUrlChanged : INetworkMessage
        {
            [Key(0)]
            public string AvatarUrl { get; set; }
        }

        #endregion

        #endregion

        #region Messaging

        /// <summary>
        /// The profile is identified by a string ProfileId, while most other requests here identify
        /// contacts by Int64.
        /// </summary>
        [MessagePackObject(false)]
        public sealed class Attach : INetworkMessageWithResponse<AttachResponse>
        {
            [Key(0)]
            public string ProfileId { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class AttachResponse : NetworkMessageResponseSpecial
        {
            /// <summary>
            /// Every response class here starts its own keys at 1 and leaves 0 undeclared. Keep
            /// that numbering when adding fields so the layout stays aligned across all responses.
            /// </summary>
            [Key(1)]
            public Messenger.Models.ContactDetailsWithStatus ContactDetailsWithStatus { get; set; }
        }

        /// <summary>
        /// Detach declares no keys and binds no response type; the message type alone is the
        /// signal.
        /// </summary>
        [MessagePackObject(false)]
        public sealed class Detach : INetworkMessage
        {
        }

        /// <summary>
        /// PostToGroup implements plain INetworkMessage, so no response is bound to it, unlike
        /// PostToContact, which expects a MessagePostConfirmation.
        /// </summary>
        [MessagePackObject(false)]
        public sealed class PostToGroup : INetworkMessage
        {
            [Key(0)]
            public string Text { get; set; }

            [Key(1)]
            public Int64 GroupId { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class PostToContact : INetworkMessageWithResponse<PostToContactResponse>
        {
            [Key(0)]
            public string Text { get; set; }

            [Key(1)]
            public Int64 ContactId { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class PostToContactResponse : NetworkMessageResponseSpecial
        {
            [Key(1)]
            public Messenger.Models.MessagePostConfirmation MessagePostConfirmation { get; set; }
        }

        #endregion

        #region Contacts

        /// <summary>
        /// Nickname is a public field rather than a property. MessagePack serializes keyed fields
        /// the same way, so the wire layout matches the OnNicknameChanged notification.
        /// </summary>
        [MessagePackObject(false)]
        public sealed class ChangeNickname : INetworkMessage
        {
            [Key(0)]
            public string Nickname;
        }

        [MessagePackObject(false)]
        public sealed class ChangeColor : INetworkMessage
        {
            [Key(0)]
            public int Color;
        }

        /// <summary>
        /// The request sends only the id; the response returns the full Contact so the caller can
        /// add it to its list directly.
        /// </summary>
        [MessagePackObject(false)]
        public sealed class AddFriend : INetworkMessageWithResponse<AddFriendResponse>
        {
            [Key(0)]
            public Int64 FriendId { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class AddFriendResponse : NetworkMessageResponseSpecial
        {
            [Key(1)]
            public Messenger. Models.Contact Contact { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class RemoveFriend : INetworkMessageWithResponse<RemoveFriendResponse>
        {
            [Key(0)]
            public Int64 FriendId { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class RemoveFriendResponse : NetworkMessageResponseSpecial
        {
            /// <summary>
            /// The removed friend comes back as ContactId at key 1, while the request named it
            /// FriendId.
            /// </summary>
            [Key(1)]
            public Int64 ContactId { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class FindContact : INetworkMessageWithResponse<FindContactResponse>
        {
            /// <summary>
            /// The lookup key is a string UserId, not the Int64 ids used by AddFriend and
            /// RemoveFriend.
            /// </summary>
            [Key(0)]
            public string UserId { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class FindContactResponse : NetworkMessageResponseSpecial
        {
            [Key(1)]
            public Messenger. Models.Contact Contact { get; set; }
        }


        [MessagePackObject(false)]
        public sealed class FindContactMask : INetworkMessageWithResponse<FindContactMaskResponse>
        {
            [Key(0)]
            public string Mask { get; set; }

            [Key(1)]
            public Messenger. Models.FindOptions FindOptions { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class FindContactMaskResponse : NetworkMessageResponseSpecial
        {
            [Key(1)]
            public Messenger. Models.Contact[] Contacts { get; set; }
        }

        /// <summary>
        /// FindContactFiltered repeats Mask and FindOptions at keys 0 and 1, as in FindContactMask,
        /// and adds ContactId at key 2. Shared fields therefore keep the same array positions in
        /// both messages.
        /// </summary>
        [MessagePackObject(false)]
        public sealed class FindContactFiltered : INetworkMessageWithResponse<FindContactFilteredResponse>
        {
            [Key(0)]
            public string Mask { get; set; }

            [Key(1)]
            public Messenger. Models.FindOptions FindOptions { get; set; }

            [Key(2)]
            public Int64 ContactId { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class FindContactFilteredResponse : NetworkMessageResponseSpecial
        {
            [Key(1)]
            public Messenger. Models.Contact[] Contacts { get; set; }
        }

        // Similar methods related to group

        [MessagePackObject(false)]
        public sealed class CreateGroup : INetworkMessageWithResponse<CreateGroupResponse>
        {
            [Key(0)]
            public string Caption { get; set; }

            /// <summary>
            /// Contacts is an array of Int64 contact ids. A null array is written as MessagePack
            /// nil, and an empty array as a zero-length array; the two are distinct on the wire.
            /// </summary>
            [Key(1)]
            public Int64[] Contacts { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class CreateGroupResponse : NetworkMessageResponseSpecial
        {
            [Key(1)]
            public Messenger. Models.ContactGroup ContactGroup { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class LeaveGroup : INetworkMessageWithResponse<LeaveGroupResponse>
        {
            [Key(0)]
            public Int64 GroupId { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class LeaveGroupResponse : NetworkMessageResponseSpecial
        {
            [Key(1)]
            public Int64 GroupId { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class InviteToGroup : INetworkMessageWithResponse<InviteToGroupResponse>
        {
            /// <summary>
            /// Both ids are required: GroupId picks the group and ContactId the invitee. The
            /// response returns the invited Contact.
            /// </summary>
            [Key(0)]
            public Int64 GroupId { get; set; }

            [Key(1)]
            public Int64 ContactId { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class InviteToGroupResponse : NetworkMessageResponseSpecial
        {
            [Key(1)]
            public Messenger. Models.Contact Contact { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class FindGroup : INetworkMessageWithResponse<FindGroupResponse>
        {
            [Key(0)]
            public string Mask { get; set; }

            [Key(1)]
            public Messenger. Models.FindOptions FindOptions { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class FindGroupResponse : NetworkMessageResponseSpecial
        {
            /// <summary>
            /// Group searches return Group models, not the ContactGroup returned by CreateGroup and
            /// OnGroupJoined.
            /// </summary>
            [Key(1)]
            public Messenger. Models.Group[] Groups { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class FindGroupFiltered : INetworkMessageWithResponse<FindGroupFilteredResponse>
        {
            [Key(0)]
            public string Mask { get; set; }

            [Key(1)]
            public Messenger. Models.FindOptions FindOptions { get; set; }

            /// <summary>
            /// As with FindContactFiltered, ContactId is appended at key 2 so that keys 0 and 1
            /// line up with FindGroup.
            /// </summary>
            [Key(2)]
            public Int64 ContactId { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class FindGroupFilteredResponse : NetworkMessageResponseSpecial
        {
            [Key(1)]
            public Messenger. Models.Group[] Groups { get; set; }
        }


        [MessagePackObject(false)]
        public sealed class GetCorrespondence : INetworkMessageWithResponse<GetCorrespondenceResponse>
        {
            /// <summary>
            /// GroupId here is a Guid and is encoded differently from the Int64 group ids used by
            /// other messages in this class, so values cannot be passed between them without
            /// conversion.
            /// </summary>
            [Key(0)]
            public Guid GroupId { get; set; }

            [Key(1)]
            public Messenger.Models.FindMessagesOptions FindMessagesOptions { get; set; }
        }

        [MessagePackObject(false)]
        public sealed class GetCorrespondenceResponse : NetworkMessageResponseSpecial
        {
            /// <summary>
            /// The whole result arrives as one CorrespondencePack at key 1, following the same
            /// response numbering as the other response classes.
            /// </summary>
            [Key(1)]
            public Messenger.Models.CorrespondencePack CorrespondencePack { get; set; }
        }
        #endregion
    }
}
