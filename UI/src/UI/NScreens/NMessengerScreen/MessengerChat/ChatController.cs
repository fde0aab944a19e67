/*
 * Drives one open messenger chat. SetupPrivateChat or SetupGroupChat sets the static destination,
 * subscribes to the model's events and renders its stored history; after that, model events add
 * new messages, add pulled history or close the view after a deletion. Every Message passes
 * through ProccessMessage, which builds the list entry and lowers _oldestMessageTime, the cutoff
 * that pull-to-refresh hands to LoadHistoryMessages. Sending runs OnSubmit, then CanSend, a ban
 * check, FilterSentMessage and the model's SendMessage. OnEnable and OnDisable attach and detach
 * UI handlers, and OnDisable also drops the model.
 */
namespace UI.NScreens.NMessengerScreen.MessengerChat {
    using Client.Base;
    using Client.Helpers;
    using Core;
    using Core.Resources.Dynamic;
    using Core.Storage;
    using Core.Utilities.Extensions;
    using Core.Utilities.ExtendedTypes;
    using Core.Utilities.Other;
    using NDialogs.DialogMessage;
    using NDialogs.DialogYesNo;
    using NSubScreens.NChatModerationSubScreen;
    using QUATELOR;
    using QUATELOR.Common;
    using QUATELOR.Deprecated.Dialogs;
    using QUATELOR.Localization;
    using QUATELOR.Notifications;
    using QUATELOR.Screens;
    using QUATELOR.Widgets;
    using SA.ExtensionMethods;
    using SA.Messenger.Models;
    using SA.Shared.Logic.Parameters;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Security.Cryptography;
    using System.Text.RegularExpressions;
    using Group = SA.Messenger.Models.Group;
    using UI.NScreens.LeagueScreen.Model;
    using UI.NScreens.NMessengerScreen;
    using UI.NScreens.NMessengerScreen.Model;
    using UnityEngine;

    public class ChatController : MonoBehaviour, IUserAvatarsOwner {
        /// <summary>
        /// Number of messages requested on each pull-to-refresh.
        /// </summary>
        public int LoadHistoryCount = 30;
        /// <summary>
        /// Earliest message time seen since the last OnEnable. It starts at the current UTC time,
        /// ProccessMessage lowers it, and LoadHistoryMessages uses it as the history cutoff.
        /// </summary>
        private DateTime _oldestMessageTime = DateTime.UtcNow;
        private long _lastOpenedId = -1L;
        [SerializeField]
        private ChatListController _contentController;
        [SerializeField]
        private UIInput _input;
        [SerializeField]
        private UIButton _sendBtn;
        [SerializeField]
        private UIButton _profileBtn;
        [SerializeField]
        private UIButton _deleteContactBtn;
        [SerializeField]
        private GameObject _privateChatHeader;
        [SerializeField]
        private UILabel _privateChatTitle;
        [SerializeField]
        private GameObject _groupChatHeader;
        [SerializeField]
        private UILabel _groupChatTitle;
        [SerializeField]
        private PullToRefresh _refreshChatGesture;
        [SerializeField]
        private UIButton _muteButton;
        [SerializeField]
        private GameObject _muteSprite;
        [SerializeField]
        private GameObject _unmuteSprite;
        [SerializeField]
        private UIButton _settingsButton;
        private MessengerBaseChatModel _model;
        private NMessengerScreen _superView;

        /// <summary>
        /// True for WorldGroup, PublicGroup and PrivateGroup; false only for a private contact.
        /// </summary>
        public static bool IsGroup => MessageDestination != ChatListController.MessageDestination.PrivateContact;
        /// <summary>
        /// Static, so it is shared by every ChatController. The last Setup call decides it for all
        /// of them, and ProccessMessage and FilterSentMessage read it.
        /// </summary>
        public static ChatListController.MessageDestination MessageDestination { get; private set; }

        public Texture DefaultIcon => ResourcesIconHelper.DefaultUserAvatarIcon;

        /// <summary>
        /// ProccessMessage resolves a sender's icon in two steps: from contact id to path through
        /// TexturePathsByIds, then from path to texture through this dictionary.
        /// </summary>
        public Dictionary<string, Texture> TexturesByPaths { get; set; }
        public Dictionary<long, string> TexturePathsByIds { get; set; }

        /// <summary>
        /// Found once among the parent objects, then cached in _superView.
        /// </summary>
        private NMessengerScreen SuperView =>
            this._superView ??
            (this._superView = NGUIExtensionMethods.GetComponentInParent<NMessengerScreen>(this, true));

        /// <summary>
        /// The destination is set before Setup because Setup reads IsGroup to choose the header,
        /// and HandleHistory stamps MessageDestination on every parsed entry.
        /// </summary>
        public void SetupPrivateChat(MessengerScreenChatContactModel contactChatModel) {
            MessageDestination = ChatListController.MessageDestination.PrivateContact;
            contactChatModel.SetCurrentlyActiveState(true);
            this.Setup(contactChatModel);
            this._lastOpenedId = contactChatModel.Id;
            this.HandleHistory(contactChatModel.History);
            // Messages are marked read only after the history has been rendered.
            contactChatModel.MarkMessagesAsRead();
            this.SetupMuteButton(false);
            this.SetupSettingsButton(false);
            this._privateChatTitle.text = contactChatModel.Contact.GetFullName();
        }

        public void SetupGroupChat(MessengerScreenChatChannelModel channelChatModel) {
            // "WORLD_GROUP" maps to WorldGroup. Any other id listed in ChatHelper.PublicGroupIds
            // maps to PublicGroup, and everything else maps to PrivateGroup.
            MessageDestination = channelChatModel.Channel.UniqueId == "WORLD_GROUP"
                ? ChatListController.MessageDestination.WorldGroup
                : (ChatHelper.PublicGroupIds.Contains(channelChatModel.Channel.UniqueId) ? ChatListController.MessageDestination.PublicGroup
                        : ChatListController.MessageDestination.PrivateGroup);

            this.Setup(channelChatModel);
            this._lastOpenedId = channelChatModel.Id;
            this.HandleHistory(channelChatModel.History);
            channelChatModel.MarkMessagesAsRead();
            this.SetupMuteButton(true);
            this.SetupSettingsButton(true);
            this._groupChatTitle.text = channelChatModel.ChatTitle;
        }

        /// <summary>
        /// Header back action: clears the model's active state, disables the list's children,
        /// navigates back on the parent screen and resets the pull gesture's scroll view.
        /// </summary>
        private void Back() {
            this._model.SetCurrentlyActiveState(false);
            this._contentController.DisableChilds();
            this.SuperView.Back();
            this._refreshChatGesture.ResetScrollView();
        }

        /// <summary>
        /// Shared part of both Setup paths. It runs before _model is read, because Subscribe is
        /// what stores the model that LoadIcon's self id comes from.
        /// </summary>
        private void Setup(MessengerBaseChatModel model) {
            // Replaces the header's back delegate, so the header button goes through Back rather
            // than any earlier handler.
            QUATELORSystem.Instance.HeaderWidget.BackDelegate = new EventDelegate(new EventDelegate.Callback(this.Back));
            this.Subscribe(model);
            this.InitializeIconOwner();
            this.LoadIcon(this._model.SelfContactId);
            this._groupChatHeader.SetActive(IsGroup);
            this._privateChatHeader.SetActive(!IsGroup);
        }

        /// <summary>
        /// The settings button is visible only when the model is a channel whose UniqueId is in
        /// PublicGroupIds. AddIfNotPresent keeps a single click handler across repeated setups.
        /// </summary>
        private void SetupSettingsButton(bool isGroupChannel) {
            if (this._settingsButton == null)
                return;
            var groupChannel = this._model as MessengerScreenChatChannelModel;
            this._settingsButton.gameObject.SetActive(groupChannel != null && ChatHelper.PublicGroupIds.Contains(groupChannel.Channel.UniqueId));
            this._settingsButton.onClick.AddIfNotPresent(new EventDelegate.Callback(this.OnSettingsButtonClick));
        }

        /// <summary>
        /// The mute button is shown only for group chats. Its sprites are refreshed from the stored
        /// preference straight away.
        /// </summary>
        private void SetupMuteButton(bool isGroupChannel) {
            if (this._muteButton == null)
                return;
            this._muteButton.gameObject.SetActive(isGroupChannel);
            this._muteButton.onClick.AddIfNotPresent(new EventDelegate.Callback(this.OnMuteButtonClick));
            this.UpdateMuteButton();
        }

        /// <summary>
        /// The mute sprite shows while the chat id is not muted, and the unmute sprite shows while
        /// it is.
        /// </summary>
        private void UpdateMuteButton() {
            if (this._muteButton == null)
                return;
            var isMuted = MainApplication.Instance.Preferences.IsGroupMuted(_model.Id);
            this._muteSprite.SetActive(!isMuted);
            this._unmuteSprite.SetActive(isMuted);
        }
        
        /// <summary>
        /// Flips the stored mute flag for this chat id and redraws the sprites.
        /// </summary>
        private void OnMuteButtonClick() {
            var preferences = MainApplication.Instance.Preferences;
            var isMute = preferences.IsGroupMuted(_model.Id);
            preferences.MuteGroup(_model.Id, !isMute);
            UpdateMuteButton();
        }
        
        /// <summary>
        /// Returns to the main screen first, then opens player settings on the chat language
        /// section.
        /// </summary>
        private void OnSettingsButtonClick() {
            MainApplication.Instance.QUATELORSystem.BackToMainScreen();
            MainApplication.Instance.QUATELORSystem.ShowScreen(ScreenType.PlayerSettings,new SubwindowSettingsScreenParams() { SectionToShow = SettingsMode.LanguageChat});
        }

        /// <summary>
        /// When the sender is the current user, this hides the loading notification that OnSubmit
        /// showed and clears the input. Every message, the user's own or not, then goes to
        /// ReceiveMessage.
        /// </summary>
        private void OnNewMessage(Message message) {
            if (message.Sender.ContactId == GameClient.Instance.User.ContactId) {
                MainApplication.Instance.NotificationSystem.HideNotification(NotificationType.Loading);
                this._input.value = string.Empty;
            }

            this.ReceiveMessage(message);
        }

        private void ReceiveMessage(Message message) {
            ChatListController.Message parsedMessage = this.ProccessMessage(message);
            // The second argument is true when the sender matches the messenger transport's
            // contact id.
            this._contentController.AddMessage(parsedMessage, message.Sender.ContactId == GameClient.Instance.ClientMessenger.Attacher.Transport.ContactId);
        }

        /// <summary>
        /// Parses the model's stored history, sorts it oldest first, for example 10:05 before
        /// 10:07, and replaces the list content. Parsing also lowers _oldestMessageTime.
        /// </summary>
        private void HandleHistory(ExtendedList<Message> messageHistory) {
            List<ChatListController.Message> parsedMessages = new List<ChatListController.Message>();
            foreach (Message message in messageHistory) {
                parsedMessages.Add(this.ProccessMessage(message));
            }
            parsedMessages.Sort((ChatListController.Message a, ChatListController.Message b) => a.DateTime.CompareTo(b.DateTime));
            this._contentController.Setup(parsedMessages, false);
        }

        /// <summary>
        /// Converts a messenger Message into a list entry. It also updates _oldestMessageTime and
        /// loads the sender's icon, which are side effects that history paging depends on.
        /// </summary>
        private ChatListController.Message ProccessMessage(Message message) {
            // Keeps the minimum: a message from 09:00 lowers a cutoff of 10:00 to 09:00, while a
            // message from 11:00 leaves it unchanged.
            if (message.DateTime < this._oldestMessageTime)
                this._oldestMessageTime = message.DateTime;
            this.LoadIcon(message.Sender.ContactId);
            bool isSelfMessage = message.Sender.ContactId == this._model.SelfContactId;
            // The type is derived from the sender relative to the self id, and the displayed text
            // is then derived from the raw text and that type.
            var messageType = ChatHelper.GetMessageType(message, this._model.SelfContactId);
            var messageText = ChatHelper.GetMessageText(message.Text, messageType);
            var md5Hash = MD5.Create();
            // MD5 of the sender id, the text and the DateTime string joined together; contact 42
            // sending "hi" hashes "42hi" followed by the time text. The same sender, text and time
            // always give the same hash.
            string hashString = ChatHelper.GetMd5Hash(md5Hash,message.Sender.ContactId.ToString()+messageText+ message.DateTime.ToString());
            // The Icon lookup uses dictionary indexers, so both maps need an entry for the sender;
            // LoadIcon for the sender runs just above. The self nick is the localized "You".
            ChatListController.Message parsedMessage =
                new ChatListController.Message
                {
                    Hash = hashString, 
                    Contact = message.Sender,
                    Type = messageType,
                    Icon = this.TexturesByPaths[this.TexturePathsByIds[message.Sender.ContactId]],
                    Nick = isSelfMessage ? NLocaleSystem.GetString("You") : message.Sender.GetFullName(),
                    MessageText = messageText,
                    DateTime = message.DateTime,
                    MessageDestination = MessageDestination
                };
            return parsedMessage;
        }

        /// <summary>
        /// AddIfNotPresent keeps repeated enables from stacking duplicate button handlers.
        /// </summary>
        protected void OnEnable() {
            this._input.onSubmit.AddIfNotPresent(new EventDelegate.Callback(this.OnSubmit));
            this._sendBtn.onClick.AddIfNotPresent(new EventDelegate.Callback(this.OnSubmit));
            this._deleteContactBtn.onClick.AddIfNotPresent(new EventDelegate.Callback(this.OnDeleteBtnPressed));
            this._profileBtn.onClick.AddIfNotPresent(new EventDelegate.Callback(this.OnProfileBtnPressed));
            this._refreshChatGesture.OnPullToRefresh += this.LoadHistoryMessages;
            // Resets the history cutoff to now. A Setup call made before the component is enabled
            // would have its computed cutoff overwritten here.
            this._oldestMessageTime = DateTime.UtcNow;
        }

        /// <summary>
        /// Mirrors OnEnable, then clears the icon owner and unsubscribes. After this, _model is
        /// null until the next Setup.
        /// </summary>
        protected void OnDisable() {
            this._lastOpenedId = -1L;
            this._input.onSubmit.RemoveIfPresent(new EventDelegate.Callback(this.OnSubmit));
            this._sendBtn.onClick.RemoveIfPresent(new EventDelegate.Callback(this.OnSubmit));
            this._deleteContactBtn.onClick.RemoveIfPresent(new EventDelegate.Callback(this.OnDeleteBtnPressed));
            this._profileBtn.onClick.RemoveIfPresent(new EventDelegate.Callback(this.OnProfileBtnPressed));
            this._refreshChatGesture.OnPullToRefresh -= this.LoadHistoryMessages;
            this.ClearIconOwner();
            this.Unsubscribe();
        }

        private void Subscribe(MessengerBaseChatModel model) {
            // Detaches from any previous model first, so switching chats, or setting the same
            // model again, never leaves two handlers attached.
            this.Unsubscribe();
            this._model = model;
            this._model.NewMessageEvent += this.OnNewMessage;
            this._model.ChatDeletedEvent += this.OnChatDeleted;
            this._model.HistoryLoadedEvent += this.OnHistoryMessagesLoaded;
            this._model.HistoryLoadFailedEvent += this.OnHistoryLoadFailed;
        }

        /// <summary>
        /// Does nothing when no model is set. Otherwise it removes all four handlers and clears
        /// _model.
        /// </summary>
        private void Unsubscribe() {
            if (this._model == null) {
                return;
            }
            this._model.NewMessageEvent -= this.OnNewMessage;
            this._model.ChatDeletedEvent -= this.OnChatDeleted;
            this._model.HistoryLoadedEvent -= this.OnHistoryMessagesLoaded;
            this._model.HistoryLoadFailedEvent -= this.OnHistoryLoadFailed;
            this._model = null;
        }

        /// <summary>
        /// Pull-to-refresh handler. It requests LoadHistoryCount messages (30 by default) from the
        /// model with _oldestMessageTime as the cutoff. Results come back through
        /// HistoryLoadedEvent or HistoryLoadFailedEvent, and a model must be set.
        /// </summary>
        public void LoadHistoryMessages() {
            this._model.LoadHistoryMessages(this.LoadHistoryCount, this._oldestMessageTime);
        }

        /// <summary>
        /// Deletes only after the Yes button is clicked. The outcome arrives later through
        /// ChatDeletedEvent in OnChatDeleted.
        /// </summary>
        private void OnDeleteBtnPressed() {
            MainApplication.Instance.DialogManager.Show(QUATELORDialogType.YesNo, new YesNoDialogParameters(string.Empty, NLocaleSystem.GetString("Messenger_DeleteConfirmation"), NLocaleSystem.GetString("Common_YesBtn"), NLocaleSystem.GetString("Common_NoBtn"), string.Empty), delegate (INUIDialogResult result) {
                YesNoDialogResult yesNoDialogResult = (YesNoDialogResult) result;
                if (yesNoDialogResult.YesClicked) {
                    this._model.DeleteChat();
                }
            }, null);
        }

        private void OnChatDeleted(MessengerBaseChatModel deletedChatModel, bool isSuccess, string error) {
            // Ignores deletion results for chats other than the one shown. A failure shows an
            // error dialog; a success navigates back.
            if (this._model != deletedChatModel) return;
            if (!isSuccess)
                MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message,
                    new MessageDialogParameters(string.Empty,
                        NLocaleSystem.GetString("Messenger_FriendRemovalError"),
                        NLocaleSystem.GetString("Common_OkBtn")));
            else this.SuperView.Back();
        }

        private void OnProfileBtnPressed() {
        }

        /// <summary>
        /// Input that fails CanSend only loses focus; nothing is sent and nothing is shown.
        /// </summary>
        private void OnSubmit() {
            if (!this.CanSend(this._input.value)) {
                this._input.RemoveFocus();
                return;
            }
            // Raised for every submit that passes CanSend, including the ones refused by the ban
            // check below.
            MainApplication.Instance.QUATELORSystem.UIEvents.OnMessageSent();

            // With BannedTill 90 seconds ahead, TotalSeconds is about 90, so a popup shows the
            // formatted remaining time and nothing is sent. A BannedTill in the past gives a
            // negative span, and the message goes out.
            TimeSpan span = _model.BannedTill.Subtract(DateTime.UtcNow);
            if (span.TotalSeconds > 0)
            {
                MainApplication.Instance.UIPopupSystem.CreateBlueInfoPopup(
                    string.Format(NLocaleSystem.GetString("you_are_banned"), span.ApplyFormatTime()));
            }
            else
            {
                var message = this.FilterSentMessage(this._input.value);
                this._model?.SendMessage(message);
                // The loading notification stays until OnNewMessage sees the sent message come back.
                MainApplication.Instance.NotificationSystem.ShowNotification(NotificationType.Loading, false);
            }
        }

        /// <summary>
        /// Rejects null or empty text. Text that starts with whitespace is trimmed at the start and
        /// checked again. The trim affects only this check: OnSubmit still filters the untrimmed
        /// input.
        /// </summary>
        private bool CanSend(string message) {
            if (string.IsNullOrEmpty(message))
                return false;
            if (StringUtilities.StartsWithWhitespace(message))
                message = message.TrimStart();
            return !StringUtilities.StartsWithWhitespace(message);
        }

        /// <summary>
        /// Flattens the text to one line and normalizes its spacing. For world and public channels
        /// it also runs the profanity filter when outgoing filtering is enabled.
        /// </summary>
        private string FilterSentMessage(string text) {
            string processedText = text;
            
            // Matches the platform newline first, then a bare \n. Every match is rewritten to the
            // platform newline, so the split below uses one separator.
            string pattern = $@"({Environment.NewLine}|\n)";
            int matches = Regex.Matches(processedText, pattern).Count;
            if (matches >= 1) {
                string replacement = Environment.NewLine;
                processedText = Regex.Replace(processedText, pattern, replacement);
                var split = Regex.Split(processedText, replacement);
                // Rejoins the pieces with spaces. "a\nb" becomes "a" + " " + " b" = "a  b", and
                // the collapse below turns that double space into one.
                processedText = split[0] + " ";
                for (int i = 1; i < split.Length; i++) {
                    processedText += " " + split[i];
                }
            }
            
            // Tabs and vertical tabs become spaces so that the collapse below also folds them.
            processedText = processedText.Replace('\t', ' ');
            processedText = processedText.Replace('\v', ' ');

            // Every run of spaces becomes one, so "a   b" turns into "a b"; a single leading or
            // trailing space remains.
            processedText = Regex.Replace(processedText, "( )+", " ");

            // The filter runs only when four things hold: the destination is a group, the model is
            // a channel model, the application setting is on, and the channel is the world group
            // or a public group.
            if (ChatController.IsGroup) {
                var channelChatModel = this._model as MessengerScreenChatChannelModel;
                if (channelChatModel != null) {
                    ContactGroup contactGroup = channelChatModel.Channel;
                    if (MainApplication.Instance.ApplicationSettings.FilterOutgoingMessages && contactGroup != null) {
                        if (contactGroup.UniqueId == "WORLD_GROUP" || ChatHelper.PublicGroupIds.Contains(contactGroup.UniqueId)) {
                            processedText = ProfanityFilter.Instance.RemoveBadWords(processedText);
                        }
                    }
                }
            }
            
            return processedText;
        }

        /// <summary>
        /// Parses and sorts the pulled messages oldest first, which also lowers the cutoff for the
        /// next pull. Setup gets true here, where HandleHistory passes false, and the scroll view
        /// reset ends the pull.
        /// </summary>
        private void OnHistoryMessagesLoaded(Message[] historyMessages) {
            List<ChatListController.Message> parsedMessages = new List<ChatListController.Message>(from msg in historyMessages select this.ProccessMessage(msg) into msg orderby msg.DateTime select msg);
            this._contentController.Setup(parsedMessages, true);
            this._refreshChatGesture.ResetScrollView();
        }

        private void OnHistoryLoadFailed() {
            // A failed load only resets the scroll view, so the pull gesture is released and
            // _oldestMessageTime stays where it was.
            this._refreshChatGesture.ResetScrollView();
        }
    }
}
