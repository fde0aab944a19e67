/*
 * Shows the most recent messages of the world, corporation or private chat in a fixed set of row
 * items. SwitchMode is the central path. It drops messenger subscriptions, clears the rows and
 * resolves the followed channel or contact into _followingId through FindChannel. It then requests
 * history and subscribes to that mode's new-message and unread-count events. New messages shift
 * rows toward index 0 and fill the last one. SwitchMode reruns on enable, on messenger reattach
 * and on chat region change, which forces World. A coroutine polls the count of friends online,
 * and the API opens the full messenger screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Client.Helpers;
using Client.Wrappers.Messenger;
using Comfort.Common;
using Core;
using Core.Utilities.ExtendedTypes;
using Core.Utilities.Extensions;
using PelteLix.UnityCore.CoroutineSystem;
using QUATELOR;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Screens;
using UI.NScreens.NMessengerScreen;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Tables;
using SA.Messenger.Client;
using SA.Messenger.Models;
using UI.NWidgets.NMisc;
using UnityEngine;
using Client.Wrappers.Tutorial;
using Group = SA.Messenger.Models.Group;

namespace UI.NStandalones
{
    public class ChatStandaloneWidget : BaseStandaloneWidget
    {
        /// <summary>
        /// The values must stay contiguous from 0, because HandleTabSwipe steps through modes by
        /// adding or subtracting 1 and bounds the result by the number of names.
        /// </summary>
        public enum ChatMode
        {
            World = 0,
            Corporation = 1,
            Private = 2
        }
        
        [SerializeField] private NTableWrapper _messagesTableWrapper;
        [SerializeField] private ChatTabContainer _tabContainer;
        [SerializeField] private QUATELORNotificationCounter _notificationCounter;
        [SerializeField] private UILabel _friendsOnlineCounter;
        /// <summary>
        /// Seconds between refreshes of the friends-online label in UpdateFriendsCounterCoroutine.
        /// </summary>
        [SerializeField] private float _friendsUpdateInterval;

        /// <summary>
        /// A fixed pool of rows. History fills them from the last row backwards, and new messages
        /// enter at the last row.
        /// </summary>
        [SerializeField] ChatStandaloneWidgetListItem[] _listItems;
        [SerializeField] SwipeGesture _swipeField;
        
        /// <summary>
        /// Both group modes open the GroupChat view; only Private opens PrivateChat.
        /// </summary>
        private readonly Dictionary<ChatMode, NMessengerScreenParameters.View> _chatToScreenMap = new Dictionary<ChatMode, NMessengerScreenParameters.View>
        {
            { ChatMode.World, NMessengerScreenParameters.View.GroupChat },
            { ChatMode.Corporation, NMessengerScreenParameters.View.GroupChat },
            { ChatMode.Private, NMessengerScreenParameters.View.PrivateChat }
        };

        private ChatMode _currentMode;
        /// <summary>
        /// The channel id for World and Corporation, or the contact id for Private.
        /// UnsubscribeFromMessenger sets it to 0, and Private mode sets it to -1 when no last-read
        /// contact exists. Event handlers use it to filter messages.
        /// </summary>
        private long _followingId;

        ClientMessenger Messenger => GameClient.Instance.ClientMessenger;

        public override void Dispose()
        {
            // Removes the two handlers that Awake subscribed.
            MainApplication.Instance.Preferences.OnChatRegionChanged.Del(ChatRegionChangedHandler);
            GameClient.Instance.ClientMessenger.OnAttachedToServer.Del(MessengerAttachedToServerHandler);
            
            base.Dispose();
        }
#region API

        public void ShowFriendsScreen()
        {
            QUATELORSystem.Instance.ShowScreen(ScreenType.Messenger, new NMessengerScreenParameters(NMessengerScreenParameters.View.Friends));
        }

        public void ShowCurrentChatScreen()
        {
            // Without the messenger nothing opens.
            if (!Messenger.Available)
            {
                return;
            }

            long activeChannel = _followingId;
            var channels = Messenger.Transport.GetPublicGroups();

            // For World, the default public group is the one whose UniqueId matches
            // ChatHelper.GetChatGroup, or the first group if none match. Both branches of the
            // conditional below resolve to that group's id. Other modes pass _followingId
            // unchanged.
            if (channels != null && channels.Length > 0 && _currentMode == ChatMode.World)
            {
                var id = ChatHelper.GetChatGroup();
                var defaultChannel = channels.FirstOrDefault(g => g.UniqueId == id) ?? channels[0];

                activeChannel = _followingId == defaultChannel.GroupId ? _followingId : defaultChannel.GroupId;
            }

            var screenParams = new NMessengerScreenParameters(_chatToScreenMap[_currentMode], activeChannel);
            QUATELORSystem.Instance.ShowScreen(ScreenType.Messenger, screenParams);
        }
        
#endregion
        
        protected void OnEnable()
        {
            // OnDisable dropped every subscription, so enabling reloads the current mode from
            // scratch.
            SwitchMode(_currentMode);
        }

        protected void OnDisable()
        {
            if (!Messenger.Available)
            {
                return;
            }

            UnsubscribeFromMessenger();
        }

        void ChatRegionChangedHandler()
        {
            SwitchMode(ChatMode.World);
        }

        private void Awake()
        {
            // These two subscriptions last from Awake to Dispose, so they stay active while the
            // widget is disabled.
            GameClient.Instance.ClientMessenger.OnAttachedToServer.Subscribe(MessengerAttachedToServerHandler);
            MainApplication.Instance.Preferences.OnChatRegionChanged.Subscribe(ChatRegionChangedHandler);
        }

        void MessengerAttachedToServerHandler()
        {
            SwitchMode(_currentMode);
        }

        void SwitchMode(ChatMode newMode)
        {
            // The contact notification lock is reset to -1 on every switch. SwitchToPrivateChat
            // later sets it to the followed contact.
            Messenger.Store.SetLockOnContactNotifications(-1);

            // Unsubscribing also resets _followingId to 0 before FindChannel picks a new id.
            UnsubscribeFromMessenger();
            ClearItems();
            _currentMode = newMode;
            _tabContainer.SwitchMode(newMode);

            switch (newMode)
            {
                case ChatMode.World:
                    SwitchToGroupChat(false);
                    break;
                case ChatMode.Corporation:
                    SwitchToGroupChat(true);
                    break;
                case ChatMode.Private:
                    SwitchToPrivateChat();
                    break;
            }
        }

        void FindChannel()
        {
            switch (_currentMode)
            {
                case ChatMode.Corporation:
                    // A corporation group id of 0 makes SwitchToGroupChat show an empty list.
                    _followingId = GameClient.Instance.User.Corporations.MessengerGroupId;
                    break;

                case ChatMode.World:
                    if (!Messenger.Available)
                    {
                         // When the messenger is unavailable, or no public groups exist,
                         // _followingId keeps the 0 that UnsubscribeFromMessenger set.
                         break;
                    }
                    var channels = Messenger.Transport.GetPublicGroups();

                    if (channels == null || channels.Length == 0)
                    {
                        return;
                    }

                    var id = ChatHelper.GetChatGroup();
                    var defaultChannel = channels.FirstOrDefault(g => g.UniqueId == id) ?? channels[0];

                    _followingId = defaultChannel.GroupId;
                    break;

                case ChatMode.Private:
                    // A missing last-read contact becomes -1.
                    _followingId = Messenger.Store.LastReadContactId ?? -1;
                    break;
            }
        }

        void SwitchToGroupChat(bool corpChat)
        {
            FindChannel();

            // With no corporation group id, an empty result goes to OnMessagesReceived, which
            // resets every row without subscribing.
            if (corpChat && _followingId == 0)
            {
                OnMessagesReceived(new Result<Message[]>());
                return;
            }

            // In tutorial mode group chats stay empty because nothing is requested or subscribed.
            if (!TutorialHelper.IsInTutorialMode)
            {
                SubscribeToMessenger();
            }
        }

        void SwitchToPrivateChat()
        {
            FindChannel();
            // The lock points at the contact the preview follows.
            Messenger.Store.SetLockOnContactNotifications(_followingId);
            SubscribeToMessenger(true);
        }

        void SubscribeToMessenger(bool isPrivate = false)
        {
            if (isPrivate)
            {
                // History requests report back to OnMessagesReceived. The event subscriptions keep
                // the rows and the counter up to date afterwards.
                Messenger.Store.GetContactMessages(_followingId, OnMessagesReceived);
                Messenger.Store.ContactMessageReceivedRawEvent.Subscribe(OnNewPrivateMessage);
                Messenger.Store.ContactUnreadCounterChangedEvent.Subscribe(OnPrivateUnreadCountChanged);
            }
            else
            {
                Messenger.Store.GetChannelMessages(_followingId, OnMessagesReceived);
                Messenger.Store.GroupMessageReceivedEvent.Subscribe(OnNewGroupMessage);
                Messenger.Store.GroupUnreadCounterChangedEvent.Subscribe(OnGroupUnreadCountChanged);
            }
        }

        void UnsubscribeFromMessenger()
        {
            // The id is reset even when the messenger is unavailable, so stale filtering cannot
            // survive a switch.
            _followingId = 0;

            if (!Messenger.Available)
            {
                return;
            }

            Messenger.Store.GroupMessageReceivedEvent.Del(OnNewGroupMessage);
            Messenger.Store.ContactMessageReceivedRawEvent.Del(OnNewPrivateMessage);
            Messenger.Store.GroupUnreadCounterChangedEvent.Del(OnGroupUnreadCountChanged);
            Messenger.Store.ContactUnreadCounterChangedEvent.Del(OnPrivateUnreadCountChanged);
        }

        void OnPrivateUnreadCountChanged(long id, int count)
        {
            // The private counter shows the total unread count across all contacts, not just the
            // followed one.
            var totalUnreadCount = Messenger.Store.GetContactsTotalUnreadCount();
            UpdateNotificationCounter(totalUnreadCount, false);
        }

        void OnGroupUnreadCountChanged(long id, int count)
        {
            // The group counter tracks only the followed channel.
            if (_followingId != id)
            {
                return;
            }
            UpdateNotificationCounter(count, false);
        }

        void OnNewPrivateMessage(MessageEventArgs args)
        {
            // Only messages sent by the followed contact are added to the rows.
            if (_followingId != args.Message.Sender.ContactId)
            {
                return;
            }

            HandleMessage(args.Message);
        }

        void OnMessagesReceived(Result<Message[]> messagesResult)
        {
            // Every row is renumbered and hidden before each fill. A row hidden this way keeps its
            // Message for the date check below.
            for (int i = 0; i < _listItems.Length; i++)
            {
                _listItems[i].Init(i);
                _listItems[i].Deactivate();
            }
            
            if (!messagesResult.Succeed)
            {
                // On failure the counter is set instantly and the rows stay hidden.
                UpdateNotificationCounter(0, true);
                return;
            }

            var storageType =
                _currentMode == ChatMode.Private ? SessionStorageType.Contact : SessionStorageType.Channel;

            // Rows are filled from the store's history for the followed id, not from the result's
            // payload.
            var messages = Messenger.Store.GetHistory(storageType, _followingId);

            int unreadCount = _currentMode == ChatMode.Private ? 
                Messenger.Store.GetContactUnreadCount(_followingId) : 
                Messenger.Store.GetChannelUnreadCount(_followingId);
            
            UpdateNotificationCounter(unreadCount, true);

            /** Fill from end to beginning cause current count of element is greater then count of elements in list view*/
            for (int i = _listItems.Length - 1; i >= 0; i--)
            {
                // Maps rows backwards onto the history tail. With 5 rows and 3 messages: row 4
                // gets message 2, row 3 gets message 1, row 2 gets message 0, and rows 1 and 0
                // stay hidden.
                int index = _listItems.Length - i - 1;

                if (index >= 0 && index < messages.Count)
                {
                    Message nextMessage = messages.Get(messages.Count - index - 1);
                    Message currentMessage = _listItems[i].Message;
                    
                    // A row is shown only when the message is not older than the one the row held
                    // before.
                    if(nextMessage.DateTime >= currentMessage.DateTime)
                        _listItems[i].Activate(nextMessage);
                }
                else
                {
                    _listItems[i].Deactivate();
                }
            }

            // The table is refreshed once after all rows have changed.
            _messagesTableWrapper.RefreshWithTable();
        }

        void OnNewGroupMessage(Message message, Group group)
        {
            if (_followingId != group.GroupId)
            {
                return;
            }

            HandleMessage(message);
            _messagesTableWrapper.RefreshWithTable();
        }

        void UpdateNotificationCounter(int newUnreadCount, bool instant)
        {
            if (instant)
            {
                // Instant updates pass 0 as the second argument; event-driven updates pass 1.
                _notificationCounter.Set(newUnreadCount, 0);
            }
            else
            {
                _notificationCounter.Set(newUnreadCount, 1f);
            }
        }

        void HandleMessage(Message message)
        {
            // Shifts messages toward index 0 to make room at the end. With three active rows
            // holding A, B and C, row 0 takes B and row 1 takes C. The loop then stops at the last
            // row, which becomes the candidate and receives the new message, giving B, C, new.
            ChatStandaloneWidgetListItem candidate = null;

            for (int i = 0; i < _listItems.Length; i++)
            {
                var widget = _listItems[i];
                bool widgetActive = widget.IsActive;

                if (!widgetActive)
                {
                    // The first hidden row takes the message directly, and no shifting happens.
                    candidate = widget;
                    break;
                }

                var next = i < _listItems.Length - 1 ? _listItems[i + 1] : null;

                if (next != null)
                {
                    candidate = next;

                    if (next.IsActive && next.HasContent)
                    {
                        widget.Activate(next.Message);
                    }
                    else
                    {
                        // A row after the current one that is hidden or lacks content becomes the
                        // candidate, and shifting stops there.
                        break;
                    }

                    continue;
                }

                break;
            }

            if (candidate != null)
            {
                candidate.Activate(message);
            }
        }

        void ClearItems()
        {
            foreach (var item in _listItems)
            {
                item.Clear();
            }
        }

        void UpdateFriendsCount()
        {
            if(!Messenger.Available)
                return;
            
            // Counts only friends whose online status is true.
            _friendsOnlineCounter.text = Messenger.Transport.FriendsOnlineStatus.Count(pair => pair.Value == true).ToString();
        }

        private IEnumerator UpdateFriendsCounterCoroutine()
        {
            // Loops until the coroutine is stopped, updating the label and then waiting
            // _friendsUpdateInterval seconds.
            while (true)
            {
                UpdateFriendsCount();
                yield return new CoroutineSystemWaitForSeconds(_friendsUpdateInterval);
            }
        }

        void OnTabButtonClicked(ChatMode newMode)
        {
            SwitchMode(newMode);
        }

        void HandleTabSwipe(bool toRight)
        {
            int count = Enum.GetNames(typeof(ChatMode)).Length;
            int newModeId = (int)_currentMode;
            // A swipe to the right moves to the lower mode and a swipe to the left to the higher
            // one. From World (0) a right swipe gives -1 and is ignored; from Corporation (1) a
            // left swipe gives 2, Private.
            newModeId += toRight ? -1 : 1;

            if (newModeId >= count || newModeId < 0)
            {
                return;
            }

            SwitchMode((ChatMode) newModeId);
        }

        void Start()
        {
            // Tab clicks and swipes both go through SwitchMode, and neither is unsubscribed in the
            // shown code.
            _tabContainer.TabButtonClicked += OnTabButtonClicked;
            _swipeField.Swipe += HandleTabSwipe;

            MainApplication.Instance.CoroutineManager.StartCoroutine(this, UpdateFriendsCounterCoroutine());
        }
    }
}
