/*
 * Switches between the messenger screen's three views by toggling their objects, and tracks which
 * view and list tab are current. Activation subscribes to the current messenger transport,
 * rebuilds the cached chat models from the transport's groups and friends, then opens the view
 * named by the screen parameters. Transport events either add messages to cached models or rebuild
 * a dictionary and redraw the lists if they are on screen. Hiding unsubscribes and deactivates
 * both tabs, so a hidden screen stops reacting to messenger events.
 */
using System.Collections.Generic;
using Client.Base;
using QUATELOR.Screens;
using SA.Messenger.Client;
using SA.Messenger.Models;
using UI.NScreens.NMessengerScreen.MessengerChat;
using UI.NScreens.NMessengerScreen.MessengerFriends;
using UI.NScreens.NMessengerScreen.Model;
using UnityEngine;

namespace UI.NScreens.NMessengerScreen
{
    /// <summary>
    /// The messenger screen (ScreenType.Messenger). It shows either the tab lists (group chats, friends), one open
    /// chat, or the find-a-friend view, and keeps one chat model per group and per friend while it is shown. Group and
    /// private messages that arrive are added to their chat's model. Back from a chat or from the search returns to
    /// the tab it was opened from; Back from the lists leaves the screen.
    /// </summary>
    public class NMessengerScreen : QUATELORScreen
    {
        public override ScreenType ScreenType => ScreenType.Messenger;

        [SerializeField] private NMessengerMainMenu _mainMenu;
        [SerializeField] private GameObject _listsView;
        [SerializeField] private NMessengerScreenChannelsTab _channelsTab;
        [SerializeField] private NMessengerScreenContactsTab _contactsTab;
        [SerializeField] private ChatController _chatController;
        [SerializeField] private NMessengerFriendsSearchView _searchView;

        /// <summary>
        /// Chat models by group id. GetChannel or RebuildChannels creates them, and a model is
        /// dropped once its group no longer comes back from the transport.
        /// </summary>
        private readonly Dictionary<long, MessengerScreenChatChannelModel> _channels = new Dictionary<long, MessengerScreenChatChannelModel>();
        /// <summary>
        /// Chat models by friend contact id, kept in step with the transport's friends list by
        /// RebuildContacts.
        /// </summary>
        private readonly Dictionary<long, MessengerScreenChatContactModel> _contacts = new Dictionary<long, MessengerScreenChatContactModel>();

        /// <summary>
        /// The view on screen; it equals _currentTab whenever the lists are shown.
        /// </summary>
        private NMessengerScreenParameters.View _currentView = NMessengerScreenParameters.View.Channels;
        /// <summary>
        /// The list tab that Back returns to from a chat or the search view.
        /// </summary>
        private NMessengerScreenParameters.View _currentTab = NMessengerScreenParameters.View.Channels;
        /// <summary>
        /// The transport the handlers were attached to. Keeping it lets Unsubscribe detach from
        /// that same instance even if the client's transport has changed since.
        /// </summary>
        private IMessenger _subscribedTransport;

        public NMessengerScreenParameters.View CurrentView => _currentView;

        /// <summary>
        /// Null when the client messenger is missing or not available, so callers check for null
        /// instead of touching the messenger.
        /// </summary>
        private static IMessenger Transport
        {
            get
            {
                var messenger = GameClient.Instance.ClientMessenger;
                return messenger != null && messenger.Available ? messenger.Transport : null;
            }
        }

        protected override void ActivateContents(AbstractScreenParameters parameters)
        {
            base.ActivateContents(parameters);

            // Subscribe first detaches any earlier subscription, so repeated activation does not
            // attach the handlers twice.
            Subscribe();
            // Each showing starts from the client's kept histories (the models take them), messages of the hidden time included.
            _channels.Clear();
            _contacts.Clear();
            RebuildChannels();
            RebuildContacts();

            // Parameters of any other type, or none, open the screen on the group chats tab.
            var screenParameters = parameters as NMessengerScreenParameters
                                   ?? new NMessengerScreenParameters(NMessengerScreenParameters.View.Channels);
            ChangeView(screenParameters.CurrentView, screenParameters.Id);
        }

        protected override void ScreenHideFinished()
        {
            Unsubscribe();
            _channelsTab.Deactivate();
            _contactsTab.Deactivate();
            base.ScreenHideFinished();
        }

        /// <summary>
        /// Opens a view; id names the chat for the chat views. A chat that cannot be found leaves the lists shown.
        /// </summary>
        public void ChangeView(NMessengerScreenParameters.View view, long id)
        {
            switch (view)
            {
                case NMessengerScreenParameters.View.Channels:
                case NMessengerScreenParameters.View.Friends:
                    ShowLists(view, true);
                    break;

                case NMessengerScreenParameters.View.GroupChat:
                    // GetChannel can create the model from the transport, so a chat opens even for
                    // a group that has no cached model yet.
                    var channel = GetChannel(id);
                    if (channel == null)
                    {
                        ShowLists(NMessengerScreenParameters.View.Channels, true);
                        return;
                    }

                    // The tab is set before the chat opens, so Back from the chat returns to the
                    // list that holds it.
                    _currentTab = NMessengerScreenParameters.View.Channels;
                    ShowOnly(_chatController.gameObject);
                    _currentView = view;
                    _chatController.SetupGroupChat(channel);
                    break;

                case NMessengerScreenParameters.View.PrivateChat:
                    var contact = GetContact(id);
                    if (contact == null)
                    {
                        ShowLists(NMessengerScreenParameters.View.Friends, true);
                        return;
                    }

                    _currentTab = NMessengerScreenParameters.View.Friends;
                    ShowOnly(_chatController.gameObject);
                    _currentView = view;
                    _chatController.SetupPrivateChat(contact);
                    break;

                case NMessengerScreenParameters.View.SearchForFriends:
                    // The search view belongs to the friends tab, so Back from it returns there.
                    _currentTab = NMessengerScreenParameters.View.Friends;
                    ShowOnly(_searchView.gameObject);
                    _currentView = view;
                    _searchView.Setup();
                    break;
            }
        }

        /// <summary>
        /// Opens a view that needs no chat id (the lists or the find-a-friend view).
        /// </summary>
        public void ChangeView(NMessengerScreenParameters.View view, bool instantly)
        {
            // Forwards with chat id 0, which only the chat views read.
            ChangeView(view, 0L);
        }

        /// <summary>
        /// The main menu's tab selection: 0 group chats, 1 friends.
        /// </summary>
        public void OnTabChanged(int tabIndex)
        {
            // Any index other than the friends tab also selects group chats.
            _currentTab = tabIndex == (int)NMessengerMainMenu.Tab.Friends
                ? NMessengerScreenParameters.View.Friends
                : NMessengerScreenParameters.View.Channels;

            // Only the lists view follows the tab. While a chat or the search is open, the new tab
            // is recorded for Back but the view stays.
            if (_currentView == NMessengerScreenParameters.View.Channels || _currentView == NMessengerScreenParameters.View.Friends)
            {
                _currentView = _currentTab;
            }
        }

        public override void Back()
        {
            if (_currentView != NMessengerScreenParameters.View.Channels && _currentView != NMessengerScreenParameters.View.Friends)
            {
                // The tab menu is set up and centred here too: the screen may have opened on a chat.
                ShowLists(_currentTab, true);
                return;
            }

            base.Back();
        }

        /// <summary>
        /// Returns the cached model, or creates and caches one when the transport knows the group.
        /// It returns null when there is no transport or the group is unknown. Messages for a group
        /// therefore get a model even before the next rebuild.
        /// </summary>
        public MessengerScreenChatChannelModel GetChannel(long groupId)
        {
            MessengerScreenChatChannelModel model;
            if (_channels.TryGetValue(groupId, out model))
            {
                return model;
            }

            var transport = Transport;
            var group = transport != null ? transport.GetGroup(groupId) : null;
            if (group == null)
            {
                return null;
            }

            model = new MessengerScreenChatChannelModel(group);
            _channels.Add(groupId, model);
            return model;
        }

        /// <summary>
        /// Only friends get a model, because the lookup goes through GetFriend. A private chat or
        /// message involving a contact who is not a friend therefore yields null.
        /// </summary>
        public MessengerScreenChatContactModel GetContact(long contactId)
        {
            MessengerScreenChatContactModel model;
            if (_contacts.TryGetValue(contactId, out model))
            {
                return model;
            }

            var transport = Transport;
            var contact = transport != null ? transport.GetFriend(contactId) : null;
            if (contact == null)
            {
                return null;
            }

            model = new MessengerScreenChatContactModel(contact);
            _contacts.Add(contactId, model);
            return model;
        }

        /// <summary>
        /// Makes the tab both the current tab and the current view, shows the lists object and
        /// refills both tabs from the cached models. With recenter, the main menu is set up again
        /// and centred on that tab.
        /// </summary>
        private void ShowLists(NMessengerScreenParameters.View tab, bool recenter)
        {
            _currentTab = tab;
            _currentView = tab;
            ShowOnly(_listsView);

            // Both tabs are refilled, not only the visible one, so switching tabs shows current
            // data without another rebuild.
            _channelsTab.Setup(_channels.Values);
            _contactsTab.Setup(_contacts.Values);

            if (recenter)
            {
                _mainMenu.Setup();
                _mainMenu.Recenter(tab == NMessengerScreenParameters.View.Friends ? NMessengerMainMenu.Tab.Friends : NMessengerMainMenu.Tab.Channels, true);
            }
        }

        /// <summary>
        /// Exactly one of the three view objects stays active, the one passed in; any other object
        /// hides all three.
        /// </summary>
        private void ShowOnly(GameObject view)
        {
            // An open chat takes the header's back (ChatController.Setup); once it is left, back leaves the screen again.
            if (view != _chatController.gameObject && QUATELOR.QUATELORSystem.Instance.HeaderWidget != null)
            {
                QUATELOR.QUATELORSystem.Instance.HeaderWidget.BackDelegate = null;
            }

            _listsView.SetActive(view == _listsView);
            _chatController.gameObject.SetActive(view == _chatController.gameObject);
            _searchView.gameObject.SetActive(view == _searchView.gameObject);
        }

        /// <summary>
        /// Adds a model for each new group and drops models whose group is gone. An existing model
        /// keeps its messages and its original ContactGroup. With no transport or no groups,
        /// present stays empty and every channel model is removed.
        /// </summary>
        private void RebuildChannels()
        {
            var transport = Transport;
            var groups = transport != null ? transport.GetGroups() : null;
            var present = new HashSet<long>();

            if (groups != null)
            {
                foreach (var group in groups)
                {
                    if (group == null)
                    {
                        continue;
                    }

                    present.Add(group.GroupId);
                    if (!_channels.ContainsKey(group.GroupId))
                    {
                        _channels.Add(group.GroupId, new MessengerScreenChatChannelModel(group));
                    }
                }
            }

            RemoveMissing(_channels, present);
        }

        /// <summary>
        /// Unlike channels, existing contact models receive the fresh Contact through
        /// UpdateContact, which raises their change event.
        /// </summary>
        private void RebuildContacts()
        {
            var transport = Transport;
            var friends = transport != null ? transport.Friends : null;
            var present = new HashSet<long>();

            if (friends != null)
            {
                foreach (var friend in friends)
                {
                    if (friend == null)
                    {
                        continue;
                    }

                    present.Add(friend.ContactId);
                    MessengerScreenChatContactModel model;
                    if (_contacts.TryGetValue(friend.ContactId, out model))
                    {
                        model.UpdateContact(friend);
                    }
                    else
                    {
                        _contacts.Add(friend.ContactId, new MessengerScreenChatContactModel(friend));
                    }
                }
            }

            RemoveMissing(_contacts, present);
        }

        /// <summary>
        /// Ids are collected first and removed in a second loop, because a Dictionary cannot be
        /// changed while its keys are enumerated. E.g. models {1, 2, 3} with present {2} lose 1 and
        /// 3.
        /// </summary>
        private static void RemoveMissing<T>(Dictionary<long, T> models, HashSet<long> present)
        {
            var gone = new List<long>();
            foreach (var id in models.Keys)
            {
                if (!present.Contains(id))
                {
                    gone.Add(id);
                }
            }

            foreach (var id in gone)
            {
                models.Remove(id);
            }
        }

        /// <summary>
        /// Passes false so event-driven redraws refill the tabs without setting up and recentering
        /// the main menu again.
        /// </summary>
        private void RefreshListsIfShown()
        {
            if (_currentView == NMessengerScreenParameters.View.Channels || _currentView == NMessengerScreenParameters.View.Friends)
            {
                ShowLists(_currentView, false);
            }
        }

        #region Messenger events

        private void Subscribe()
        {
            Unsubscribe();

            var transport = Transport;
            // Without an available messenger nothing is attached, and no live updates arrive until
            // the next activation.
            if (transport == null)
            {
                return;
            }

            transport.GroupMessageEvent += OnGroupMessage;
            transport.MessageEvent += OnPrivateMessage;
            transport.FriendsAddedEvent += OnFriendsChanged;
            transport.FriendsDeletedEvent += OnFriendsChanged;
            transport.GroupJoinedEvent += OnGroupJoined;
            transport.GroupLeavedEvent += OnGroupLeaved;
            // Recorded only after every handler is attached; Unsubscribe detaches from exactly
            // this instance.
            _subscribedTransport = transport;
        }

        /// <summary>
        /// Does nothing when no subscription is recorded, so it can run both from Subscribe and
        /// when the screen hides.
        /// </summary>
        private void Unsubscribe()
        {
            var transport = _subscribedTransport;
            if (transport == null)
            {
                return;
            }

            transport.GroupMessageEvent -= OnGroupMessage;
            transport.MessageEvent -= OnPrivateMessage;
            transport.FriendsAddedEvent -= OnFriendsChanged;
            transport.FriendsDeletedEvent -= OnFriendsChanged;
            transport.GroupJoinedEvent -= OnGroupJoined;
            transport.GroupLeavedEvent -= OnGroupLeaved;
            _subscribedTransport = null;
        }

        /// <summary>
        /// A group without a model gets one through GetChannel; messages for a group the transport
        /// does not know are dropped.
        /// </summary>
        private void OnGroupMessage(Message message, Group group)
        {
            if (group == null)
            {
                return;
            }

            var model = GetChannel(group.GroupId);
            if (model != null)
            {
                model.AddMessage(message);
            }
        }

        /// <summary>
        /// A private message is filed under the chat with the other contact (the sender's, or the receiver's for an own one).
        /// </summary>
        private void OnPrivateMessage(MessageEventArgs args)
        {
            // A message missing its body or its sender is dropped before any model is looked up.
            if (args.Message == null || args.Message.Sender == null)
            {
                return;
            }

            var model = GetContact(args.OtherContactId);
            if (model != null)
            {
                model.AddMessage(args.Message);
            }
        }

        /// <summary>
        /// The whole friends list is read again from the transport, so additions and deletions take
        /// the same path.
        /// </summary>
        private void OnFriendsChanged(Contact[] contacts)
        {
            RebuildContacts();
            RefreshListsIfShown();
        }

        /// <summary>
        /// Joins and leaves both rebuild from the transport's current groups instead of applying
        /// the single change.
        /// </summary>
        private void OnGroupJoined(ContactGroup group)
        {
            RebuildChannels();
            RefreshListsIfShown();
        }

        private void OnGroupLeaved(long groupId)
        {
            RebuildChannels();
            RefreshListsIfShown();
        }

        #endregion
    }
}
