/*
 * Shows one chat message that links to a map entity: the sender's nick, avatar, rank and time,
 * plus the linked entity's icon, owner and coordinates. Setup hands the message to a
 * ChatLinkMessageModel, which parses the link, and returns false when parsing fails so the caller
 * can show the message another way. Clicking the message opens a context menu whose options are
 * first bound to that model. The previously shown message is kept so a reused row can tell whether
 * the sender changed before it reloads the avatar.
 */
using Client.Helpers;
using Core.Resources.Dynamic;
using Core.Utilities.Extensions;
using JetBrains.Annotations;
using QUATELOR;
using System;
using System.Collections.Generic;
using SA.ExtensionMethods;
using UI.NScreens.LeagueScreen.Model;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.NScreens.NMessengerScreen.MessengerChat.ChatContextMenuOptions;
using UI.NStandalones;
using UnityEngine;

namespace UI.NScreens.NMessengerScreen.MessengerChat
{
    public class ChatLinkMessage : MonoBehaviour
    {
        [SerializeField]
        protected UILabel _playerNickLabel;

        [SerializeField]
        protected NWidgetSocialAvatar _playerIcon;

        [SerializeField]
        protected UILabel _timeLabel;

        [SerializeField]
        protected UISprite _linkedEntityIcon;

        [SerializeField]
        protected UILabel _linkedEntityName;

        [SerializeField]
        protected UILabel _linkedEntityCoords;

        [SerializeField]
        protected UIButton _linkMessageButton;

        [SerializeField]
        private UITable _linkedEntityInfoTable;

        [SerializeField]
        private List<UIRect> _anchorOnSetup;

        /// <summary>
        /// Holds the parsed link for the shown message; TryInit replaces its contents on each
        /// Setup, and the context menu options read from it on click.
        /// </summary>
        private ChatLinkMessageModel _model = new ChatLinkMessageModel();

        /// <summary>
        /// Starts with an empty BasicContact so the first Setup can read Contact.ContactId without
        /// a null check and compare it against the default id.
        /// </summary>
        private ChatListController.Message _message = new ChatListController.Message()
        {
            Contact = new SA.Messenger.Models.BasicContact()
        };

        public bool Setup(ChatListController.Message message)
        {
            // Nothing on the row changes when parsing fails, and ChatListItem then swaps in the
            // plain text widget.
            if (!_model.TryInit(message))
            {
                uLogger.Log("Exception! Chat link message was not a chat link message!", uLogLevel.Error);
                return false;
            }

            // TextColor is written as six hex digits inside the colour tag, so 0xFF8800 gives
            // "[c][FF8800]nick[-][/c]".
            _playerNickLabel.text = $"[c][{message.Contact.TextColor:X6}]{message.Nick}[-][/c]";
            _timeLabel.text = message.DateTime.ToLocalTime().ToString("H:mm");

            _linkedEntityIcon.spriteName = _model.SpriteName;
            _linkedEntityName.text = _model.Owner;
            _linkedEntityCoords.text = $"({_model.PlanetId.X} : {_model.PlanetId.Y})";

            _linkedEntityInfoTable.Reposition();

            var contact = message.Contact;
            // The condition comes down to "a different sender, or no avatar loaded yet". In either
            // case the avatar is requested at 50x50. Otherwise the else branch calls SetTexture
            // with an empty path and the extra flag.
            if (_message.Contact.ContactId != contact.ContactId || (!_playerIcon.HasAvatar && _message.Contact.ContactId == contact.ContactId))
            {
                _playerIcon.SetTexture(contact.AvatarUrl, 50, 50);
            }
            else
            {
                _playerIcon.SetTexture(string.Empty, 0, 0, true);
            }

            // The local user's rank comes from their current power. Other senders use their league
            // name, and "Blue" is used when the league lookup returns null.
            if (GameClient.Instance.User.ContactId == contact.ContactId)
            {
                _playerIcon.SetRank(SocialNetworksHelper.GetRank(GameClient.Instance.User.Power));
            }
            else
            {
                var playerLeague = LeagueHelper.GetUserLeague(contact.League);
                _playerIcon.SetRank(playerLeague?.LeagueName ?? "Blue");
            }

            // Stored only after the avatar check above, which needs the previous sender.
            _message = message;

            // Anchors are refreshed last so they follow the label sizes and table layout set
            // above.
            _anchorOnSetup.ForEach((a) => a.UpdateAnchors());
            return true;
        }

        private void OnEnable()
        {
            // The handler is attached only while the row is enabled, and AddIfNotPresent stops a
            // second enable from adding it twice.
            _linkMessageButton.onClick.AddIfNotPresent(OnLinkButtonClick);
        }

        private void OnDisable()
        {
            _linkMessageButton.onClick.RemoveIfPresent(OnLinkButtonClick);
        }

        private void OnLinkButtonClick()
        {
            // Only OutgoingLink gets the shorter menu. IncomingLink and every other type get the
            // incoming options, including the private message option.
            switch (_model.Message.Type)
            {
                case ChatListController.MessageType.OutgoingLink:
                {
                    PrepareContextMenuItems(_outgoingContextMenuOptions);
                    QUATELORSystem.Instance.ShowContextMenu(
                        new ContextMenuStandaloneWidget.Parameters(_outgoingContextMenuOptions, UICamera.lastWorldPosition));
                    break;
                }
                default:
                    PrepareContextMenuItems(_incomingContextMenuOptions);
                    QUATELORSystem.Instance.ShowContextMenu(
                        new ContextMenuStandaloneWidget.Parameters(_incomingContextMenuOptions, UICamera.lastWorldPosition));
                    break;
            }
        }

        /// <summary>
        /// The option arrays are static and shared by every row, so they are re-bound to this row's
        /// model just before each menu opens.
        /// </summary>
        private void PrepareContextMenuItems(BaseContextMenuOption[] contextMenuOptions)
        {
            foreach (var baseContextMenuOption in contextMenuOptions)
            {
                baseContextMenuOption.Setup(_model);
            }
        }

        /// <summary>
        /// Created once for all rows; PrepareContextMenuItems gives them per-message state.
        /// </summary>
        private static BaseContextMenuOption[] _incomingContextMenuOptions = new BaseContextMenuOption[]
        {
            new ChatContextMenuLinkMapOption(),
            new ChatContextMenuLinkPmOption(),
            new ChatContextMenuCopyLinkMessageOption()
        };


        private static BaseContextMenuOption[] _outgoingContextMenuOptions = new BaseContextMenuOption[]
        {
                new ChatContextMenuLinkMapOption(),
                new ChatContextMenuCopyLinkMessageOption(),
        };

    }
}
