/*
 * Sends messenger requests to a server over a NetworkClient and hands typed replies back to
 * callers. Create builds the client with a per-connection codec and receiver factory, both sharing
 * the same EventManager and scheduler that this manager keeps. Subscribe routes EventManager
 * events into the public request methods, and Unsubscribe detaches them again. Each request method
 * that takes a callback sends asynchronously, drops unsuccessful results, and queues the callback
 * on the scheduler with one field of the typed reply. Every send goes through Send or
 * SendWithResult, which only touch the connection while its status is Active.
 */
using System;
using System.Threading.Tasks;
using Comfort.Common;
using Comfort.Net.Dispatching;
using SA.Client;
using SA.Messenger.Common;
using SA.Messenger.Models;
using SA.Network;
using SA.Network.Abstract;
using SA.Network.Client;
using SA.Network.Framing.Abstract;
using SA.Network.Messages;
using SA.Network.Serialization;
using SA.Shared.Protocol;
using ClientResponses = SA.Shared.Protocol.ClientToFrontendProtocol;

namespace SA.Messenger.Client
{
    /// <summary>
    /// Inherits the Client connection from NetworkClientManager; all traffic in this class goes
    /// through that one instance.
    /// </summary>
    public sealed class MessengerClientManager : NetworkClientManager
    {
        /// <summary>
        /// Callbacks are queued here with ScheduleExecution instead of being run inside the task
        /// continuation, which runs wherever the task library places it rather than on the caller's
        /// thread.
        /// </summary>
        private readonly IDispatchingScheduler _scheduler;
        /// <summary>
        /// Used in two roles: Subscribe listens to its request events, and Create hands the same
        /// instance to the receiver factory that handles incoming messages.
        /// </summary>
        private readonly EventManager _eventManager;

        /// <summary>
        /// Private, so Create is the only way to build an instance, which keeps the client,
        /// scheduler and event manager consistent with each other.
        /// </summary>
        private MessengerClientManager(NetworkClient client, IDispatchingScheduler scheduler,
            EventManager eventManager)
            : base(client)
        {
            _scheduler = scheduler;
            _eventManager = eventManager;
        }

        /// <summary>
        /// Builds the NetworkClient and the manager together; the caller still has to call
        /// Subscribe before EventManager events reach this instance.
        /// </summary>
        public static MessengerClientManager Create(
            string host, ushort port,
            ClientFactory clientFactory, IDispatchingScheduler scheduler, EventManager eventManager)
        {

            // One contract instance is shared by every codec the factory below creates.
            var contract = new GameClientProtocolContract();
            // Both lambdas are factories, so each call yields a fresh MessengerCodec or receiver
            // factory, while eventManager and scheduler are captured and shared by all of them;
            // the last argument is a plain label string.
            var client = new NetworkClient(
                host,
                port,
                DataCodecFactory.Create(() => new MessengerCodec(), contract),
                () => new ClientMessengerReceiverFactory(eventManager, scheduler),
                clientFactory,
                "ClientMessenger");
            return new MessengerClientManager(client, scheduler, eventManager);
        }

        /// <summary>
        /// Event += adds a handler each time, so calling this twice makes every event run its
        /// method twice; pair each call with one Unsubscribe.
        /// </summary>
        public void Subscribe()
        {
            _eventManager.ChangeNicknameEvent += ChangeNickname;
            _eventManager.ChangeColorEvent += ChangeColor;
            _eventManager.PostToGroupEvent += PostToGroup;
            _eventManager.PostToContactEvent += PostToContact;
            _eventManager.AddFriendEvent += AddFriend;
            _eventManager.RemoveFriendEvent += RemoveFriend;
            _eventManager.FindContactEvent += FindContact;
            _eventManager.FindContactMaskEvent += FindContactMask;
            _eventManager.FindContactFilteredEvent += FindContactFiltered;
            _eventManager.CreateGroupEvent += CreateGroup;
            _eventManager.LeaveGroupEvent += LeaveGroup;
            _eventManager.InviteToGroupEvent += InviteToGroup;
            _eventManager.FindGroupEvent += FindGroup;
            _eventManager.FindGroupFilteredEvent += FindGroupFiltered;
            _eventManager.GetCorrespondenceEvent += GetCorrespondence;
            // Attach has two overloads here; the one bound is picked by the delegate type of
            // AttachMessengerEvent.
            _eventManager.AttachMessengerEvent += Attach;
        }

        /// <summary>
        /// Removes one registration per event; removing a handler that was never added does
        /// nothing, so an extra call is harmless.
        /// </summary>
        public void Unsubscribe()
        {
            _eventManager.ChangeNicknameEvent -= ChangeNickname;
            _eventManager.ChangeColorEvent -= ChangeColor;
            _eventManager.PostToGroupEvent -= PostToGroup;
            _eventManager.PostToContactEvent -= PostToContact;
            _eventManager.AddFriendEvent -= AddFriend;
            _eventManager.RemoveFriendEvent -= RemoveFriend;
            _eventManager.FindContactEvent -= FindContact;
            _eventManager.FindContactMaskEvent -= FindContactMask;
            _eventManager.FindContactFilteredEvent -= FindContactFiltered;
            _eventManager.CreateGroupEvent -= CreateGroup;
            _eventManager.LeaveGroupEvent -= LeaveGroup;
            _eventManager.InviteToGroupEvent -= InviteToGroup;
            _eventManager.FindGroupEvent -= FindGroup;
            _eventManager.FindGroupFilteredEvent -= FindGroupFiltered;
            _eventManager.GetCorrespondenceEvent -= GetCorrespondence;
            _eventManager.AttachMessengerEvent -= Attach;
        }

        /// <summary>
        /// Read straight from the client on every access, so it can change between this check and a
        /// later send.
        /// </summary>
        public ConnectionStatus ConnectionStatus => Client.ConnectionStatus;

        /// <summary>
        /// Fire-and-forget: the continuation is empty, so the caller learns nothing about delivery,
        /// and while the connection is not Active the message is dropped silently by Send.
        /// </summary>
        public void ChangeNickname(string nickname) => ChangeNicknameInternal(nickname).ContinueWith(t => { });
        private async Task ChangeNicknameInternal(string nickname) =>
            await Send(new ClientResponses.ChangeNickname
            {
                Nickname = nickname
            });

        /// <summary>
        /// Same fire-and-forget pattern as ChangeNickname; the color travels as a raw int with no
        /// range check on this side.
        /// </summary>
        public void ChangeColor(int color) => ChangeColorInternal(color).ContinueWith(t => { });

        private async Task ChangeColorInternal(int color) =>
            await Send(new ClientResponses.ChangeColor
            {
                Color = color
            });
        /// <summary>
        /// Unlike PostToContact, group posts use Send with no response type, so no confirmation can
        /// reach the caller.
        /// </summary>
        public void PostToGroup(string text, long groupId) => PostToGroupInternal(text, groupId).ContinueWith(t => { });
        private async Task PostToGroupInternal(string text, long groupId) =>
            await Send(new ClientResponses.PostToGroup
            {
                Text = text,
                GroupId = groupId
            });
        /// <summary>
        /// Reuses the public async PostToContact overload; when the result is not successful,
        /// including the SendFailed result returned while disconnected, the callback is never
        /// called, so callers must not wait on it.
        /// </summary>
        public void PostToContact(string text, long contactId, Callback<MessagePostConfirmation> callback) =>
            PostToContact(text, contactId).ContinueWith(task =>
            {
                if (!task.Result.Success)
                {
                    return;
                }

                // The callback reads task.Result inside the queued action, so it sees the finished
                // reply data when the scheduler runs it.
                _scheduler.ScheduleExecution(() =>
                {
                    callback(task.Result.Data.MessagePostConfirmation);
                });
            });

        /// <summary>
        /// Public and private AddFriend differ only in their parameters; this one wraps the private
        /// task and forwards the Contact from the reply.
        /// </summary>
        public void AddFriend(long friendId, Callback<Contact> callback) => AddFriend(friendId).ContinueWith(task =>
        {
            if (!task.Result.Success)
            {
                return;
            }

            _scheduler.ScheduleExecution(() =>
            {
                callback(task.Result.Data.Contact);
            });
        });

        /// <summary>
        /// Sends an AddFriend request and awaits the AddFriendResponse paired with it through
        /// INetworkMessageWithResponse.
        /// </summary>
        private async Task<SendResult<ClientResponses.AddFriendResponse>> AddFriend(long friendId) =>
            await SendWithResult(new ClientResponses.AddFriend
            {
                FriendId = friendId
            });
        /// <summary>
        /// The callback gets the ContactId from the server reply, not the friendId passed in, so
        /// callers see the id the server reports.
        /// </summary>
        public void RemoveFriend(long friendId, Callback<long> callback) => RemoveFriend(friendId).ContinueWith(task =>
        {
            if (!task.Result.Success)
            {
                return;
            }

            _scheduler.ScheduleExecution(() =>
            {
                callback(task.Result.Data.ContactId);
            });
        });

        /// <summary>
        /// Awaits the typed RemoveFriendResponse for this request.
        /// </summary>
        private async Task<SendResult<ClientResponses.RemoveFriendResponse>> RemoveFriend(long friendId) =>
            await SendWithResult(new ClientResponses.RemoveFriend
            {
                FriendId = friendId
            });
        /// <summary>
        /// Looks up a single contact by a string user id; a failed lookup ends with no callback.
        /// </summary>
        public void FindContact(string userId, Callback<Contact> callback) => FindContact(userId).ContinueWith(task =>
        {
            if (!task.Result.Success)
            {
                return;
            }

            _scheduler.ScheduleExecution(() =>
            {
                callback(task.Result.Data.Contact);
            });
        });

        /// <summary>
        /// Awaits a FindContactResponse holding at most one Contact.
        /// </summary>
        private async Task<SendResult<ClientResponses.FindContactResponse>> FindContact(string userId) =>
            await SendWithResult(new ClientResponses.FindContact
            {
                UserId = userId
            });

        /// <summary>
        /// Passes mask and options through unchanged and hands back the Contacts array from the
        /// reply.
        /// </summary>
        public void FindContactMask(string mask, FindOptions options, Callback<Contact[]> callback) =>
            FindContactMask(mask, options)
                .ContinueWith(task =>
            {
                if (!task.Result.Success)
                {
                    return;
                }

                _scheduler.ScheduleExecution(() =>
                {
                    callback(task.Result.Data.Contacts);
                });
            });

        /// <summary>
        /// The server applies both Mask and FindOptions; nothing is checked or trimmed on this
        /// side.
        /// </summary>
        private async Task<SendResult<ClientResponses.FindContactMaskResponse>> FindContactMask(string mask,
            FindOptions options) => await SendWithResult(new ClientResponses.FindContactMask
        {
            Mask = mask,
            FindOptions = options
        });

        /// <summary>
        /// Same as FindContactMask plus a contactId the request carries as ContactId.
        /// </summary>
        public void FindContactFiltered(string mask, FindOptions options,long contactId,Callback<Contact[]> callback) =>
            FindContactFiltered(mask, options, contactId)
                .ContinueWith(task =>
                {
                    if (!task.Result.Success)
                    {
                        return;
                    }

                    _scheduler.ScheduleExecution(() =>
                    {
                        callback(task.Result.Data.Contacts);
                    });
                });

        /// <summary>
        /// Adds ContactId to the mask search payload.
        /// </summary>
        private async Task<SendResult<ClientResponses.FindContactFilteredResponse>> FindContactFiltered(string mask,
            FindOptions options,long contactId) => await SendWithResult(new ClientResponses.FindContactFiltered
            {
                Mask = mask,
                FindOptions = options,
                ContactId=contactId

            });

        /// <summary>
        /// The contacts array is placed into the request as-is; the callback receives the
        /// ContactGroup the server returns.
        /// </summary>
        public void CreateGroup(long[] contacts,string caption, Callback<ContactGroup> callback) =>
            CreateGroup(contacts,caption)
                .ContinueWith(task =>
                {
                    if (!task.Result.Success)
                    {
                        return;
                    }

                    _scheduler.ScheduleExecution(() =>
                    {
                        callback(task.Result.Data.ContactGroup);
                    });
                });

        /// <summary>
        /// Caption and member ids are sent together in one CreateGroup message.
        /// </summary>
        private async Task<SendResult<ClientResponses.CreateGroupResponse>> CreateGroup(long[] contacts, string caption) =>
            await SendWithResult(new ClientResponses.CreateGroup
            {
                Contacts= contacts,
                Caption=caption
            });
        /// <summary>
        /// The callback gets the GroupId echoed in the reply rather than the argument.
        /// </summary>
        public void LeaveGroup(long groupId, Callback<long> callback) =>
            LeaveGroup(groupId).ContinueWith(task =>
            {
                if (!task.Result.Success)
                {
                    return;
                }

                _scheduler.ScheduleExecution(() =>
                {
                    callback(task.Result.Data.GroupId);
                });
            });

        /// <summary>
        /// Awaits the LeaveGroupResponse for this group id.
        /// </summary>
        private async Task<SendResult<ClientResponses.LeaveGroupResponse>> LeaveGroup(long groupId) =>
            await SendWithResult(new ClientResponses.LeaveGroup
            {
                GroupId=groupId
            });

        /// <summary>
        /// Forwards the Contact from the reply, not the group, to the callback.
        /// </summary>
        public void InviteToGroup(long contactId,long groupId, Callback<Contact> callback) =>
            InviteToGroup(contactId,groupId)
                .ContinueWith(task =>
                {
                    if (!task.Result.Success)
                    {
                        return;
                    }

                    _scheduler.ScheduleExecution(() =>
                    {
                        callback(task.Result.Data.Contact);
                    });
                });

        /// <summary>
        /// Both ids travel in one InviteToGroup message.
        /// </summary>
        private async Task<SendResult<ClientResponses.InviteToGroupResponse>> InviteToGroup(long contactId, long groupId) =>
            await SendWithResult(new ClientResponses.InviteToGroup
            {
                ContactId=contactId,
                GroupId=groupId        
            });

        /// <summary>
        /// Same pattern as FindContactMask but returns Group records.
        /// </summary>
        public void FindGroup(string mask, FindOptions options, Callback<Group[]> callback) =>
          FindGroup(mask, options)
              .ContinueWith(task =>
              {
                  if (!task.Result.Success)
                  {
                      return;
                  }

                  _scheduler.ScheduleExecution(() =>
                  {
                      callback(task.Result.Data.Groups);
                  });
              });
        /// <summary>
        /// Awaits a FindGroupResponse carrying a Groups array.
        /// </summary>
        private async Task<SendResult<ClientResponses.FindGroupResponse>> FindGroup(string mask, FindOptions options) =>
            await SendWithResult(new ClientResponses.FindGroup
            {
                Mask = mask,
                FindOptions = options           
            });
        /// <summary>
        /// Group search with an extra contactId sent as ContactId.
        /// </summary>
        public void FindGroupFiltered(string mask, FindOptions options,long contactId, Callback<Group[]> callback) =>
            FindGroupFiltered(mask, options,contactId)
                .ContinueWith(task =>
                {
                    if (!task.Result.Success)
                    {
                        return;
                    }

                    _scheduler.ScheduleExecution(() =>
                    {
                        callback(task.Result.Data.Groups);
                    });
                });
        /// <summary>
        /// Mask, options and contactId go out in one FindGroupFiltered request.
        /// </summary>
        private async Task<SendResult<ClientResponses.FindGroupFilteredResponse>> FindGroupFiltered(string mask, FindOptions options,long contactId) =>
            await SendWithResult(new ClientResponses.FindGroupFiltered
            {
                Mask = mask,
                FindOptions = options,
                ContactId=contactId
            });

        /// <summary>
        /// The group is named by a Guid here, unlike the long group ids used by the other group
        /// calls; the callback receives one CorrespondencePack.
        /// </summary>
        public void GetCorrespondence(Guid groupGuid, FindMessagesOptions options, Callback<CorrespondencePack> callback) =>
            GetCorrespondence(groupGuid,options)
                .ContinueWith(task =>
                {
                    if (!task.Result.Success)
                    {
                        return;
                    }

                    _scheduler.ScheduleExecution(() => {
                        callback(task.Result.Data.CorrespondencePack);
                    });
                });
        /// <summary>
        /// The Guid is written into the request's GroupId field together with the message search
        /// options.
        /// </summary>
        private async Task<SendResult<ClientResponses.GetCorrespondenceResponse>> GetCorrespondence(Guid groupGuid,FindMessagesOptions options) =>
               await SendWithResult(new ClientResponses.GetCorrespondence
               {
                   FindMessagesOptions=options,
                   GroupId=groupGuid
               });

        /// <summary>
        /// Public so callers can await the full SendResult themselves; the callback overload above
        /// is built on it.
        /// </summary>
        public async Task<SendResult<ClientResponses.PostToContactResponse>> PostToContact(string text, long contactId) =>
            await SendWithResult(new ClientResponses.PostToContact
            {
                Text = text,
                ContactId = contactId
            });

        /// <summary>
        /// Private half of Attach; the public overload turns its reply into a
        /// ContactDetailsWithStatus callback.
        /// </summary>
        private async Task<SendResult<ClientResponses.AttachResponse>> Attach(string profileId) =>
            await SendWithResult(new ClientResponses.Attach
            {
                ProfileId = profileId
            });

        /// <summary>
        /// While the connection is not Active this returns a completed task without sending or
        /// reporting an error, so callers cannot tell a dropped message from a sent one.
        /// </summary>
        public async Task Send(INetworkMessage message)
        {
            if (Client.ConnectionStatus == ConnectionStatus.Active)
            {
                await Client.Send(message);
            }
        }

        /// <summary>
        /// Returns a SendResult carrying ErrorCode.SendFailed instead of throwing when the
        /// connection is not Active, which the callback wrappers filter out through Success.
        /// </summary>
        public async Task<SendResult<T>> SendWithResult<T>(INetworkMessageWithResponse<T> message)
        {
            if (Client.ConnectionStatus == ConnectionStatus.Active)
            {
                return await Client.Send(message);
            }
            // Example: calling AddFriend while disconnected ends here, so its callback is skipped.
            return new SendResult<T>(ErrorCode.SendFailed);
        }

        /// <summary>
        /// Wired to AttachMessengerEvent by Subscribe; a reply that is not successful ends with no
        /// callback.
        /// </summary>
        public void Attach(string profileId, Callback<ContactDetailsWithStatus> callback) =>
            Attach(profileId).ContinueWith(task =>
            {
                if (!task.Result.Success)
                {
                    return;
                }

                _scheduler.ScheduleExecution(() =>
                {
                    // Read inside the scheduled action, so the data is taken from the completed
                    // task when the scheduler runs it.
                    var result = task.Result.Data.ContactDetailsWithStatus;
                    callback(result);
                });
            });

        public void Detach(string profileId)
        { }
    }
}
