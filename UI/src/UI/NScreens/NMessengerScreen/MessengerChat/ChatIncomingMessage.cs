/*
 * Renders one incoming chat row. Setup fills the nick, time, text and avatar from a
 * ChatListController.Message and keeps that message, so the next Setup on the same row can compare
 * senders. Clicking the nick opens a context menu of options for the sender. The moderate action
 * opens the moderation screen only for users who hold the ban right.
 */
namespace UI.NScreens.NMessengerScreen.MessengerChat {
    using Core;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using UI.NScreens.LeagueScreen.Model;
    using UI.NScreens.NMessengerScreen.MessengerChat.ChatContextMenuOptions;
    using UI.NSubScreens.NChatModerationSubScreen;
    using SA.Messenger.Models;
    using SA.Shared.Logic.Parameters;
    using UI.NStandalones;
    using UnityEngine;

    public class ChatIncomingMessage : MonoBehaviour {
        /// <summary>
        /// Starts with an empty BasicContact so the first Setup can compare contact ids without a
        /// null contact.
        /// </summary>
        private ChatListController.Message _message = new ChatListController.Message {
            Contact = new BasicContact()
        };
        [SerializeField]
        protected UILabel NickLabel;
        [SerializeField]
        protected UILabel TimeLabel;
        [SerializeField]
        protected UILabel TextLabel;
        [SerializeField]
        private NWidgetSocialAvatar _icon;
        [SerializeField]
        private List<UIRect> _anchorOnSetup;
        private BasicContact _contact;

        public void Setup(ChatListController.Message message, int textWidth) {
            // The color is the contact's TextColor in six hex digits, for example FF8800. Each "["
            // in the nick becomes "[[i][/i]", so "a[b" is rendered literally instead of being read
            // as a markup tag.
            this.NickLabel.text = string.Format("[c][{0}]{1}[-][/c]",
                message.Contact.TextColor.ToString("X6"),
                message.Nick.Replace("[", "[[i][/i]"));
            this._contact = message.Contact;
            // Local time in 24-hour form without a leading zero, for example 9:05.
            this.TimeLabel.text = message.DateTime.ToLocalTime().ToString("H:mm");
            this.TextLabel.width = textWidth;
            this.TextLabel.text = message.MessageText;
            // The avatar URL is loaded when the sender differs from the previous message on this
            // row or when the icon has no avatar yet. Otherwise SetTexture gets an empty path,
            // zero size and true.
            if ((this._message.Contact.ContactId != message.Contact.ContactId) ||
               (!this._icon.HasAvatar && (this._message.Contact.ContactId == message.Contact.ContactId))) {
                this._icon.SetTexture(message.Contact.AvatarUrl, 50, 50, false);
            }
            else {
                this._icon.SetTexture(string.Empty, 0, 0, true);
            }
            LeagueParam param = LeagueHelper.GetUserLeague(message.Contact.League);
            // Falls back to the rank "Blue" when the contact's league has no parameters.
            this._icon.SetRank((param != null) ? param.LeagueName : "Blue");
            // Stored only after the comparison above, so the next Setup compares against this
            // message.
            this._message = message;
            this.TextLabel.Update();
            this._anchorOnSetup.ForEach((UIRect a) => a.UpdateAnchors());
        }

        public void OnModerateClick(GameObject pressedGo) {
            // Opens the moderation screen only when the user's Rights include the BanUsers flag.
            if ((GameClient.Instance.User.Rights & SA.Shared.Logic.Modules.UserLogic.UserRights.BanUsers) != SA.Shared.Logic.Modules.UserLogic.UserRights.None) {
                MainApplication.Instance.QUATELORSystem.ShowScreen(QUATELOR.Screens.ScreenType.ChatModeration, new NChatModerationSubScreenParameters() { Contact =  this._contact});
            }
        }

        public void OnNickButtonClick()
        {
            // Only incoming messages get a menu. The private message option is left out when the
            // message is already private.
            if (this._message.Type == ChatListController.MessageType.Incoming)
            {
                List<BaseContextMenuOption> availableOptions = new List<BaseContextMenuOption>(2);
                if (!this._message.IsPrivate)
                {
                    availableOptions.Add(new ChatContextMenuPrivateMessageOption());
                }
                // The sender's planet on the map: the option takes the sender's contact id like the others.
                availableOptions.Add(new ChatContextMenuGoToMapOption());
                availableOptions.Add(new ChatContextMenuCopyMessageOption(this._message));

                // Each option receives the sender's contact id. The copy option ignores it and
                // uses the message passed to its constructor.
                availableOptions.ForEach(i =>i.Setup(this._contact.ContactId));
                if (availableOptions.Count > 0)
                {
                    // The menu opens at the last world position recorded by UICamera.
                    QUATELOR.QUATELORSystem.Instance.ShowContextMenu(new ContextMenuStandaloneWidget.Parameters(availableOptions.ToArray(), UICamera.lastWorldPosition));
                }
            }
        }
    }
}
