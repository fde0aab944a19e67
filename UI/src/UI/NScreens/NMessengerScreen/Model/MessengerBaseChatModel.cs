using System;
using System.Linq;
using Client.Base;
using Client.Wrappers.Messenger;
using Comfort.Common;
using Core.Utilities.ExtendedTypes;
using SA.Messenger.Client;
using SA.Messenger.Models;

namespace UI.NScreens.NMessengerScreen.Model
{
    /// <summary>
    /// One conversation of the messenger screen (a group chat or a private chat): its history as far as loaded, the
    /// last message, and how many messages came while it was not the open chat. Messages that arrive for it are added
    /// through <see cref="AddMessage"/>; every change is reported through DataHasChangedEvent.
    /// </summary>
    public abstract class MessengerBaseChatModel
    {
        public event Action<MessengerBaseChatModel> DataHasChangedEvent;
        public event Action<Message> NewMessageEvent;
        /// <summary>
        /// (chat, success, error) once a DeleteChat request is answered.
        /// </summary>
        public event Action<MessengerBaseChatModel, bool, string> ChatDeletedEvent;
        public event Action<Message[]> HistoryLoadedEvent;
        public event Action HistoryLoadFailedEvent;

        protected MessengerBaseChatModel(long id)
        {
            Id = id;
            History = new ExtendedList<Message>();
            // The chat opens on what the client kept of it while the screen was closed (ClientMessagesStore).
            var store = GameClient.Instance.ClientMessenger?.Store;
            if (store == null)
            {
                return;
            }

            foreach (var message in store.GetHistory(StorageType, id))
            {
                History.Add(message);
                LastMessage = message;
            }

            UnreadCount = StorageType == SessionStorageType.Contact ? store.GetContactUnreadCount(id) : store.GetChannelUnreadCount(id);
        }

        /// <summary>
        /// Group id for a group chat, contact id for a private chat.
        /// </summary>
        public long Id { get; private set; }

        public ExtendedList<Message> History { get; private set; }

        public Message LastMessage { get; private set; }

        public int UnreadCount { get; private set; }

        public bool IsCurrentlyActive { get; private set; }

        public long SelfContactId => Transport != null ? Transport.ContactId : 0L;

        /// <summary>
        /// The ban as the attached messenger knows it now (a ban pushed while attached included).
        /// </summary>
        public DateTime BannedTill => Transport != null ? Transport.BannedTill : GameClient.Instance.ClientMessenger.BannedTill;

        protected static IMessenger Transport => GameClient.Instance.ClientMessenger.Transport;

        protected abstract SessionStorageType StorageType { get; }

        /// <summary>
        /// While a chat is the open one its new messages count as read.
        /// </summary>
        public void SetCurrentlyActiveState(bool isActive)
        {
            IsCurrentlyActive = isActive;
        }

        public void MarkMessagesAsRead()
        {
            if (UnreadCount == 0)
            {
                return;
            }

            UnreadCount = 0;
            RaiseDataHasChanged();
        }

        public void AddMessage(Message message)
        {
            if (message == null)
            {
                return;
            }

            History.Add(message);
            if (LastMessage == null || message.DateTime >= LastMessage.DateTime)
            {
                LastMessage = message;
            }

            if (!IsCurrentlyActive && (message.Sender == null || message.Sender.ContactId != SelfContactId))
            {
                UnreadCount++;
            }

            NewMessageEvent?.Invoke(message);
            RaiseDataHasChanged();
        }

        /// <summary>
        /// Asks for up to count messages older than before; they are added to the history and reported through
        /// HistoryLoadedEvent, or HistoryLoadFailedEvent is raised.
        /// </summary>
        public void LoadHistoryMessages(int count, DateTime before)
        {
            if (Transport == null)
            {
                HistoryLoadFailedEvent?.Invoke();
                return;
            }

            var options = FindMessagesOptions.Default();
            options.From = before;
            options.Take = count;

            new GroupMessagesRequestWrapper(StorageType, Transport, Id, options, OnHistoryLoaded, OnHistoryLoadFailed).Execute();
        }

        /// <summary>
        /// Leaves the group, or removes the contact from the friends.
        /// </summary>
        public abstract void DeleteChat();

        /// <summary>
        /// Posts a text to the group, or to the contact. The message itself comes back through the
        /// messenger's message events.
        /// </summary>
        public abstract void SendMessage(string text);

        protected void RaiseDataHasChanged()
        {
            DataHasChangedEvent?.Invoke(this);
        }

        protected void RaiseChatDeleted(bool isSuccess, string error)
        {
            ChatDeletedEvent?.Invoke(this, isSuccess, error);
        }

        private void OnHistoryLoaded(Result<Message[]> result)
        {
            var messages = result.Value ?? new Message[0];
            var known = messages.Where(m => !History.Contains(m)).ToArray();
            foreach (var message in known)
            {
                History.Add(message);
                if (LastMessage == null || message.DateTime > LastMessage.DateTime)
                {
                    LastMessage = message;
                }
            }

            HistoryLoadedEvent?.Invoke(messages);
            RaiseDataHasChanged();
        }

        private void OnHistoryLoadFailed()
        {
            HistoryLoadFailedEvent?.Invoke();
        }
    }
}
