/*
 * Receives messenger notifications from the network and forwards each one to the matching
 * EventManager method. There is one Receive overload per protocol message type. Each overload only
 * schedules a closure on the injected scheduler and returns, and that closure later reads the
 * needed fields from the message and makes the call. The receiver keeps no per-message state, only
 * the two readonly references set in the constructor. ClientMessengerReceiverFactory builds a new
 * instance for each communication and wraps it in a DispatchingReceiver, which routes messages to
 * these overloads by type.
 */
using Comfort.Net.Dispatching;
using SA.Network.Abstract;
using SA.Network.Receivers;
using SA.Network.Receivers.Abstract;
using SA.Shared.Protocol;

using SA.Shared.Logic.Commands.Results;
namespace SA.Messenger.Client
{
    /// <summary>
    /// Network handler for messenger notifications; every message is forwarded to EventManager
    /// through the scheduler, never handled inline.
    /// </summary>
    public sealed class ClientMessengerReceiver : 
        ISyncReceiverT<ClientToFrontendProtocol.OnNicknameChanged>, ISyncReceiverT<ClientToFrontendProtocol.OnBanned>,
        ISyncReceiverT<ClientToFrontendProtocol.OnColorChanged>, ISyncReceiverT<ClientToFrontendProtocol.ReceivePersonalMessage>,
        ISyncReceiverT<ClientToFrontendProtocol.ReceiveGroupMessage>, ISyncReceiverT<ClientToFrontendProtocol.OnGroupJoined>,
        ISyncReceiverT<ClientToFrontendProtocol.OnGroupLeaved>, ISyncReceiverT<ClientToFrontendProtocol.OnGroupJoinedByContact>,
        ISyncReceiverT<ClientToFrontendProtocol.OnGroupLeavedByContact>,
        ISyncReceiverT<ClientToFrontendProtocol.OnFriendAdded>, ISyncReceiverT<ClientToFrontendProtocol.OnFriendRemoved>,
        ISyncReceiverT<ClientToFrontendProtocol.OnFriendAttached>, ISyncReceiverT<ClientToFrontendProtocol.OnFriendDettached>,
        ISyncReceiverT<ClientToFrontendProtocol.OnCorpTagChanged>, ISyncReceiverT<ClientToFrontendProtocol.OnCorpTierChanged>,
        ISyncReceiverT<ClientToFrontendProtocol.OnLeagueChanged>, ISyncReceiverT<ClientToFrontendProtocol.OnAvatarUrlChanged>,
        IReceiver
    {
        /// <summary>
        /// Target of every scheduled call. It is not null-checked, so a null here fails only when a
        /// scheduled closure runs, not at construction.
        /// </summary>
        private readonly EventManager _messengerEvents;
        /// <summary>
        /// It is not null-checked either, so a null scheduler throws on the first Receive, on the
        /// calling thread rather than inside a closure.
        /// </summary>
        private readonly IDispatchingScheduler _scheduler;

        /// <summary>
        /// Neither argument is validated. Every receiver built by the factory shares the factory's
        /// single EventManager and scheduler.
        /// </summary>
        public ClientMessengerReceiver(EventManager messengerEvents, IDispatchingScheduler scheduler)
        {
            _messengerEvents = messengerEvents;
            _scheduler = scheduler;
        }

        #region Implementation of ISyncReceiverT<in OnNicknameChanged>

        /// <summary>
        /// Each ISyncReceiverT entry in the interface list needs a matching Receive overload. Every
        /// overload below follows this same shape: schedule, then forward one or two message
        /// fields.
        /// </summary>
        public void Receive(ClientToFrontendProtocol.OnNicknameChanged networkMessage)
        {
            // Handlers run later on the scheduler's context rather than on the receiving network
            // thread; the lambda keeps the message alive until then.
            _scheduler.ScheduleExecution(() =>
            {
                // Nickname is read inside the closure, so it is evaluated when the scheduled work
                // runs, not when Receive is called.
                _messengerEvents.OnNicknameChanged(networkMessage.Nickname);
            });
        }

        #endregion

        #region Implementation of ISyncReceiverT<in OnBanned>

        public void Receive(ClientToFrontendProtocol.OnBanned networkMessage)
        {
            _scheduler.ScheduleExecution(() =>
            {
                // DateTill is passed through unchanged; this receiver does not check whether it is
                // in the past.
                _messengerEvents.OnBanned(networkMessage.DateTill);
            });
        }

        #endregion

        #region Implementation of ISyncReceiverT<in OnColorChanged>

        public void Receive(ClientToFrontendProtocol.OnColorChanged networkMessage)
        {
            _scheduler.ScheduleExecution(() =>
            {
                _messengerEvents.OnColorChanged(networkMessage.Color);
            });
        }

        #endregion

        #region Implementation of ISyncReceiverT<in OnReceivePersonalMessage>

        public void Receive(ClientToFrontendProtocol.ReceivePersonalMessage networkMessage)
        {
            _scheduler.ScheduleExecution(() =>
            {
                // A personal message carries no group id, unlike the group message below.
                _messengerEvents.OnReceivePersonalMessage(networkMessage.Message);
            });
        }

        #endregion

        #region Implementation of ISyncReceiverT<in OnReceiveGroupMessage>

        public void Receive(ClientToFrontendProtocol.ReceiveGroupMessage networkMessage)
        {
            _scheduler.ScheduleExecution(() =>
            {
                // The message comes first and the group id second, the reverse of the
                // group-by-contact calls, which take the group id first.
                _messengerEvents.OnReceiveGroupMessage(networkMessage.Message, networkMessage.GroupId);
            });
        }

        #endregion

        #region Implementation of ISyncReceiverT<in OnGroupJoined>

        public void Receive(ClientToFrontendProtocol.OnGroupJoined networkMessage)
        {
            _scheduler.ScheduleExecution(() =>
            {
                // Joining passes the whole Group object, while leaving passes only GroupId.
                _messengerEvents.OnGroupJoined(networkMessage.Group);
            });
        }

        #endregion

        #region Implementation of ISyncReceiverT<in OnGroupLeaved>

        public void Receive(ClientToFrontendProtocol.OnGroupLeaved networkMessage)
        {
            _scheduler.ScheduleExecution(() =>
            {
                _messengerEvents.OnGroupLeaved(networkMessage.GroupId);
            });
        }

        #endregion

        #region Implementation of ISyncReceiverT<in OnGroupJoinedByContact>

        public void Receive(ClientToFrontendProtocol.OnGroupJoinedByContact networkMessage)
        {
            _scheduler.ScheduleExecution(() =>
            {
                // GroupId comes first, then the full Contact. The leave counterpart below passes
                // only ContactId.
                _messengerEvents.OnGroupJoinedByContact(networkMessage.GroupId, networkMessage.Contact);
            });
        }

        /// <summary>
        /// OnGroupLeavedByContact is in the implemented interface list, so this overload
        /// is reached through ISyncReceiverT dispatch.
        /// </summary>
        public void Receive(ClientToFrontendProtocol.OnGroupLeavedByContact networkMessage)
        {
            _scheduler.ScheduleExecution(() =>
            {
                // Only the contact's id is forwarded, so the handler must resolve the contact
                // itself if it needs more than the id.
                _messengerEvents.OnGroupLeavedByContact(networkMessage.GroupId, networkMessage.ContactId);
            });
        }

        #endregion

        #region Implementation of ISyncReceiverT<in OnFriendAdded>

        public void Receive(ClientToFrontendProtocol.OnFriendAdded networkMessage)
        {
            _scheduler.ScheduleExecution(() =>
            {
                // Adding a friend carries the whole Contact, while the removed, attached and
                // detached events carry only FriendId.
                _messengerEvents.OnFriendAdded(networkMessage.Contact);
            });
        }

        #endregion

        #region Implementation of ISyncReceiverT<in OnFriendRemoved>

        public void Receive(ClientToFrontendProtocol.OnFriendRemoved networkMessage)
        {
            _scheduler.ScheduleExecution(() =>
            {
                _messengerEvents.OnFriendRemoved(networkMessage.FriendId);
            });
        }

        #endregion

        #region Implementation of ISyncReceiverT<in OnFriendAttached>

        public void Receive(ClientToFrontendProtocol.OnFriendAttached networkMessage)
        {
            _scheduler.ScheduleExecution(() =>
            {
                // Attached and detached forward the same FriendId field to different EventManager
                // methods; the message type alone decides which one runs.
                _messengerEvents.OnFriendAttached(networkMessage.FriendId);
            });
        }

        #endregion

        #region Implementation of ISyncReceiverT<in OnFriendDettached>

        public void Receive(ClientToFrontendProtocol.OnFriendDettached networkMessage)
        {
            _scheduler.ScheduleExecution(() =>
            {
                _messengerEvents.OnFriendDettached(networkMessage.FriendId);
            });
        }

        #endregion

        #region Implementation of ISyncReceiverT<in OnCorpTagChanged>

        public void Receive(ClientToFrontendProtocol.OnCorpTagChanged networkMessage)
        {
            _scheduler.ScheduleExecution(() =>
            {
                // CorpTag, Tier, League and AvatarUrl are each forwarded as a single value without
                // validation; any checks are left to EventManager.
                _messengerEvents.OnCorpTagChanged(networkMessage.CorpTag);
            });
        }

        #endregion

        #region Implementation of ISyncReceiverT<in OnCorpTierChanged>

        public void Receive(ClientToFrontendProtocol.OnCorpTierChanged networkMessage)
        {
            _scheduler.ScheduleExecution(() =>
            {
                _messengerEvents.OnCorpTierChanged(networkMessage.Tier);
            });
        }

        #endregion

        #region Implementation of ISyncReceiverT<in OnLeagueChanged>

        public void Receive(ClientToFrontendProtocol.OnLeagueChanged networkMessage)
        {
            _scheduler.ScheduleExecution(() =>
            {
                _messengerEvents.OnLeagueChanged(networkMessage.League);
            });
        }

        #endregion

        #region Implementation of ISyncReceiverT<in OnAvatarUrlChanged>

        public void Receive(ClientToFrontendProtocol.OnAvatarUrlChanged networkMessage)
        {
            _scheduler.ScheduleExecution(() =>
            {
                _messengerEvents.OnAvatarUrlChanged(networkMessage.AvatarUrl);
            });
        }

        #endregion

    }
}
