/*
 * Tests chat behaviour through the messenger client, and builds the client's Unity controllers to
 * check what they display. Attach gives each messenger test a messenger for contact 1 bound to an
 * EventManager. Pushes such as OnReceivePersonalMessage or OnGroupJoined are raised on that
 * manager, and the test reads what reached the messenger, its store or its events. The widget
 * tests build their parts with AddComponent and fill private fields by reflection. The ban test
 * also replaces MainApplication and GameClient.Instance, so it resets them in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Client.Base;
using Client.Helpers;
using Client.Wrappers.Messenger;
using Comfort.Common;
using Core;
using QUATELOR;
using QUATELOR.Notifications;
using QUATELOR.Popups;
using QUATELOR.Screens.Deprecated;
using QUATELOR.Widgets.WrapContent;
using SA.Messenger.Client;
using SA.Messenger.Models;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.NScreens.NMessengerScreen.MessengerChat;
using UI.NScreens.NMessengerScreen.Model;
using UI.NWidgets;
using UnityEngine;
using Xunit;

namespace Tests.Shared
{
    /// <summary>
    /// The chat jobs through the shared messenger client: what the frontend pushes reaches the
    /// chats the way the messenger screen shows them.
    /// </summary>
    [Collection("Shared logic")]
    public class ChatJobsTests
    {
        /// <summary>
        /// Contact 2 is the one peer in every test; it is static, so no test should change it.
        /// </summary>
        private static readonly Contact Friend = new Contact { ContactId = 2, Nickname = "Second" };

        /// <summary>
        /// A messenger of contact 1 whose history requests are answered at once with no messages.
        /// </summary>
        private static (IMessenger Messenger, EventManager Events) Attach(ContactDetails details)
        {
            var events = new EventManager();
            // Every history request is answered at once with an empty pack carrying the requested
            // guid, so opening a chat never waits.
            events.GetCorrespondenceEvent += (guid, options, callback) =>
                callback(new Result<CorrespondencePack> { Value = new CorrespondencePack { Guid = guid, DateTime = DateTime.UtcNow.AddMinutes(-1), Messages = new Message[0] } });
            var messenger = new Messenger(new MessengerPrefs(1), 50, details, new Dictionary<long, bool>(), events);
            // Subscribe runs before any push, since the tests raise events right after Attach
            // returns.
            messenger.Subscribe();
            return (messenger, events);
        }

        private static Message From(Contact sender, string text) => new Message { DateTime = DateTime.UtcNow, Sender = sender, Text = text };

        [Fact]
        public void APrivateMessageReachesTheChatOnceTheSenderIsAFriend()
        {
            var (messenger, events) = Attach(new ContactDetails { ContactId = 1, Nickname = "First" });
            var received = new List<string>();
            messenger.MessageEvent += args => received.Add(args.Message.Text);

            // "before" comes from a contact that is not yet a friend and must be dropped; after
            // OnFriendAdded the same sender's "after" is delivered, and GetFriend shows the
            // contact was stored.
            events.OnReceivePersonalMessage(From(Friend, "before"));
            events.OnFriendAdded(Friend);
            events.OnReceivePersonalMessage(From(Friend, "after"));

            Assert.Equal(new[] { "after" }, received);
            Assert.Equal("Second", messenger.GetFriend(2).Nickname);
        }

        [Fact]
        public void AnOwnPrivateMessageIsKeptInTheChatWithItsReceiver()
        {
            var (messenger, events) = Attach(new ContactDetails { ContactId = 1, Nickname = "First", Friends = new List<Contact> { Friend } });
            // The post is confirmed at once, so the sent message is treated as delivered with no
            // server.
            events.PostToContactEvent += (text, contactId, callback) =>
                callback(new Result<MessagePostConfirmation> { Value = new MessagePostConfirmation(DateTime.UtcNow) });
            var attacher = new MessengerAttacher(events);
            var store = new ClientMessagesStore(attacher);
            store.Init(null);
            // Publishing the messenger on OnTransportAttached is what connects the store, so this
            // happens after Init and before any message.
            attacher.OnTransportAttached.Publish(messenger);

            messenger.PostToContact("hello", 2, null);
            events.OnReceivePersonalMessage(From(Friend, "answer"));

            // The own "hello" and the reply both land under receiver 2, in that order, while the
            // chat keyed by the own id 1 stays empty.
            Assert.Equal(new[] { "hello", "answer" }, store.GetHistory(SessionStorageType.Contact, 2).Select(m => m.Text));
            Assert.Empty(store.GetHistory(SessionStorageType.Contact, 1));
        }

        [Fact]
        public void AGroupMessageReachesOnlyAJoinedGroup()
        {
            var world = new Group { GroupId = 1, UniqueId = ChatHelper.WorldGroupId, Caption = "World" };
            // Only group 1, the world chat, is joined at the start.
            var (messenger, events) = Attach(new ContactDetails { ContactId = 1, PublicGroups = new List<Group> { world } });
            var received = new List<(string, long)>();
            messenger.GroupMessageEvent += (message, group) => received.Add((message.Text, group.GroupId));

            events.OnReceiveGroupMessage(From(Friend, "world"), 1);
            // The first message to group 5 comes before the join and is dropped; the one after
            // OnGroupJoined arrives, giving two entries in all.
            events.OnReceiveGroupMessage(From(Friend, "corporation"), 5);
            events.OnGroupJoined(new ContactGroup { GroupId = 5, UniqueId = "5", Caption = "[TAG] Corp", Private = true, Contacts = new[] { Friend } });
            events.OnReceiveGroupMessage(From(Friend, "corporation"), 5);

            Assert.Equal(new[] { ("world", 1L), ("corporation", 5L) }, received);
        }

        [Fact]
        public void ABanPushedWhileAttachedHoldsForTheChats()
        {
            var (messenger, events) = Attach(new ContactDetails { ContactId = 1 });
            var till = DateTime.UtcNow.AddHours(1);

            // A ban pushed while attached is stored on the messenger as BannedTill.
            events.OnBanned(till);

            Assert.Equal(till, messenger.BannedTill);
        }

        [Fact]
        public void ASharedPlanetLinkReadsBackAsALinkToThatPlanet()
        {
            // The short casts select the PlanetId overload that takes shorts, with a negative
            // coordinate to check sign survives.
            var link = new LinkMessage { Owner = "Second", EntityName = "Home", OwnerUserId = 2, PlanetId = new PlanetId((short)14, (short)-3) };
            var message = From(Friend, link.ToString());

            Assert.Equal(ChatListController.MessageType.IncomingLink, ChatHelper.GetMessageType(message, 1));
            // The same link is IncomingLink for viewer 1 but OutgoingLink for viewer 2, the id of
            // both its sender and owner.
            Assert.Equal(ChatListController.MessageType.OutgoingLink, ChatHelper.GetMessageType(message, 2));
            // Parsing takes the text after LinkPrefix, so ToString must begin with that prefix.
            var parsed = ChatHelper.TryParseLinkMessage(message.Text.Substring(LinkMessage.LinkPrefix.Length));
            Assert.Equal(new PlanetId((short)14, (short)-3), parsed.PlanetId);
            Assert.Equal(2, parsed.OwnerUserId);
            // The prefix alone with no link body reads as a plain Incoming message.
            Assert.Equal(ChatListController.MessageType.Incoming, ChatHelper.GetMessageType(From(Friend, LinkMessage.LinkPrefix), 1));
        }

        /// <summary>
        /// A user whose chat ban is in force presses send (ChatController.OnSubmit): the ban popup shows and no message
        /// goes, so no sending notification is left waiting for a message that never comes back.
        /// </summary>
        [Fact]
        public void ABannedUsersSendLeavesNoSendingNotification()
        {
            MainApplication.Create(null);
            var notifications = new GameObject("notifications").AddComponent<UINotificationSystem>();
            MainApplication.Instance.NotificationSystem = notifications;
            // The popup system is set up because a banned send shows the ban popup.
            MainApplication.Instance.UIPopupSystem = new GameObject("popups").AddComponent<UIPopupSystem>();
            // GetUninitializedObject builds the system without running its constructor, so only
            // the UIEvents set below exists on it.
            var system = (QUATELORSystem)RuntimeHelpers.GetUninitializedObject(typeof(QUATELORSystem));
            typeof(QUATELORSystem).GetProperty("UIEvents").SetValue(system, new BaseUIEvents());
            typeof(MainApplication).GetProperty("QUATELORSystem").SetValue(MainApplication.Instance, system);
            var client = (ClientMessenger)RuntimeHelpers.GetUninitializedObject(typeof(ClientMessenger));
            // Attacher is written through its backing field; the client gets a fresh attacher and
            // a ban one hour ahead.
            typeof(ClientMessenger).GetField("<Attacher>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(client, new MessengerAttacher(new EventManager()));
            client.BannedTill = DateTime.UtcNow.AddHours(1);
            GameClient.Instance = (GameClientController)RuntimeHelpers.GetUninitializedObject(typeof(GameClientController));
            typeof(GameClientController).GetProperty("ClientMessenger").SetValue(GameClient.Instance, client);
            // The finally block resets GameClient.Instance and destroys the application object
            // even when an assertion fails, so later tests in the collection start clean.
            try
            {
                var chat = new GameObject("chatController").AddComponent<ChatController>();
                var input = new GameObject("input").AddComponent<UIInput>();
                input.value = "hello";
                typeof(ChatController).GetField("_input", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(chat, input);
                typeof(ChatController).GetField("_model", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(chat, new MessengerScreenChatChannelModel(new ContactGroup { GroupId = 1, UniqueId = ChatHelper.WorldGroupId }));

                typeof(ChatController).GetMethod("OnSubmit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chat, null);

                // A null delayed notification means no sending notification was left waiting.
                Assert.Null(typeof(UINotificationSystem).GetField("loadingDelayedNotification", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(notifications));
            }
            finally
            {
                GameClient.Instance = null;
                UnityEngine.Object.DestroyImmediate(MainApplication.Instance.gameObject);
            }
        }

        /// <summary>
        /// The share link screen's rank widget (NStandaloneRankWidget.Setup) writes out a nonzero rank and leaves
        /// the label empty for rank 0, the no rank that the share link screen passes.
        /// </summary>
        [Fact]
        public void TheRankWidgetShowsARankAndLeavesNoRankEmpty()
        {
            // The parameters are built only for their effect; a score of 500 lies in the Blue
            // range, and the two ranges overlap only at 99999 to 100000.
            new ClientGameParams { UserScoreRangsList = new List<ClientGameParams.UserScoreRangInfo>
            {
                new ClientGameParams.UserScoreRangInfo { MinValue = -1, MaxValue = 100000, Rangs = UserScoreRangs.Blue },
                new ClientGameParams.UserScoreRangInfo { MinValue = 99999, MaxValue = long.MaxValue, Rangs = UserScoreRangs.Silver },
            } };
            var widget = new GameObject("rank").AddComponent<NStandaloneRankWidget>();
            var label = new GameObject("rankLabel").AddComponent<UILabel>();
            // The widget's label and sprite are private, so they are injected as a scene would set
            // them.
            foreach (var (name, value) in new (string, object)[] { ("_rankLabel", label), ("_rankSprite", new GameObject("rankSprite").AddComponent<UISprite>()) })
                typeof(NStandaloneRankWidget).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(widget, value);

            widget.Setup(500, 3);
            Assert.Equal("3", label.text);
            // Setup without a rank, the share link screen's case, must clear the "3" left by the
            // call above.
            widget.Setup(500);
            Assert.Equal(string.Empty, label.text);
        }

        /// <summary>
        /// Older messages pulled into an open chat (ChatController.OnHistoryMessagesLoaded: Setup with fromHistory)
        /// go in front of the ones shown, and the list's wrapper still reaches the newest message.
        /// </summary>
        [Fact]
        public void OlderMessagesPulledIntoAnOpenChatKeepItsNewestMessageInTheList()
        {
            var list = new GameObject("chat").AddComponent<ChatListController>();
            var wrapper = new GameObject("wrapContent").AddComponent<NVarWrapContent>();
            // The local helper writes one private field of the list by name.
            void Set(string name, object value) =>
                typeof(ChatListController).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(list, value);
            Set("_wrapper", wrapper);
            foreach (var label in new[] { "_incomingLabelExample", "_outgoingLabelExample", "_nickLabelExample", "_timeLabelExample" })
                Set(label, new GameObject(label).AddComponent<UILabel>());
            foreach (var size in new[] { "_maxIncomingTextSize", "_maxOutgoingTextSize" })
            {
                var widget = new GameObject(size).AddComponent<UIWidget>();
                // The two size widgets are 400 wide, giving the controller limits to measure
                // message text against.
                widget.width = 400;
                Set(size, widget);
            }
            var now = DateTime.UtcNow;
            ChatListController.Message Row(string text, int minutesAgo) => new ChatListController.Message
            {
                Hash = text, Type = ChatListController.MessageType.Incoming, Nick = "Second",
                DateTime = now.AddMinutes(-minutesAgo), MessageText = text
            };

            // The rows are given oldest first; Hash is the text, so each row is distinct.
            list.Setup(new List<ChatListController.Message> { Row("fourth", 2), Row("fifth", 1) });
            // Passing true marks these three as history, so they go in front of the shown rows,
            // not after them.
            list.Setup(new List<ChatListController.Message> { Row("first", 5), Row("second", 4), Row("third", 3) }, true);

            // "fifth", the newest, is the fifth row of the merged list.
            Assert.InRange(4, wrapper.minIndex, wrapper.maxIndex);
        }
    }
}
