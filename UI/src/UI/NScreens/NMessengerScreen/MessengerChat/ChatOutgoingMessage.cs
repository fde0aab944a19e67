/*
 * Fills an outgoing chat bubble with the nick, time, text, avatar and rank. It keeps the
 * previously shown message so a recycled bubble reloads the avatar only when the sender changed or
 * none is loaded. Clicking the nick opens a context menu whose only option copies that stored
 * message.
 */
using System.Collections.Generic;
using System.Linq;
using Core.Resources.Dynamic;
using UI.NStandalones;
using Core.Utilities.Extensions;
using JetBrains.Annotations;
using UnityEngine;
using Client.Helpers;
using SA.ExtensionMethods;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.NScreens.LeagueScreen.Model;
using QUATELOR;

namespace UI.NScreens.NMessengerScreen.MessengerChat
{
    public class ChatOutgoingMessage : MonoBehaviour
    {
        [SerializeField]
        private UILabel _nickLabel;
        [SerializeField]
        private UILabel _timeLabel;
        [SerializeField]
        private UILabel _textLabel;
        [SerializeField]
        private NWidgetSocialAvatar _icon;
        [SerializeField]
        private List<UIRect> _anchorOnSetup;

        private ChatListController.Message _message = new ChatListController.Message()
        {
            Contact = new SA.Messenger.Models.BasicContact()
        };

        public void Setup(ChatListController.Message message, int textWidth)
        {
            // Each "[" in the nick becomes "[[i][/i]" so a bracket cannot start a markup tag:
            // "[GM]Bob" becomes "[[i][/i]GM]Bob". The colour is TextColor written as six hex
            // digits.
            _nickLabel.text = $"[c][{message.Contact.TextColor:X6}]{message.Nick.Replace("[", "[[i][/i]")}[-][/c]";
            _timeLabel.text = message.DateTime.ToLocalTime().ToString("H:mm");
            // textWidth is the bubble width that ChatListController precomputed. Setting it before
            // the text makes the label wrap the same way it did when measured.
            _textLabel.width = textWidth;
            _textLabel.text = message.MessageText;
            // Forces the label to rebuild now so the anchors updated at the end see the new size.
            _textLabel.Update();
            var contact = message.Contact;

            // True when the sender differs from the previous message or no avatar has loaded yet;
            // then the 50x50 avatar is requested from AvatarUrl.
            if (_message.Contact.ContactId != contact.ContactId
                || (!_icon.HasAvatar && _message.Contact.ContactId == contact.ContactId))
            {
                _icon.SetTexture(contact.AvatarUrl, 50, 50);
            }
            else
            {
                _icon.SetTexture(string.Empty, 0, 0, true);
            }

            // The local user's rank comes from their power. Other senders use their league, and
            // "Blue" is used when the league is not found.
            if (GameClient.Instance.User.ContactId == contact.ContactId)
            {
                _icon.SetRank(SocialNetworksHelper.GetRank(GameClient.Instance.User.Power));
            }
            else
            {
                var playerLeague = LeagueHelper.GetUserLeague(contact.League);
                _icon.SetRank(playerLeague?.LeagueName ?? "Blue");
            }

            // Saved after the avatar check, which compares against the previous sender, and used
            // later by the copy option.
            _message = message;

            _anchorOnSetup.ForEach((a)=>a.UpdateAnchors());

        }

        public void OnNickButtonClick()
        {
            var contextMenuOptions = new List<BaseContextMenuOption>(1);
            // Copies the message stored by the last Setup, not the row's current contents.
            contextMenuOptions.Add(new ChatContextMenuCopyMessageOption(_message));
            QUATELORSystem.Instance.ShowContextMenu(
                new ContextMenuStandaloneWidget.Parameters(contextMenuOptions.ToArray(), UICamera.lastWorldPosition));
        }
    }
}
