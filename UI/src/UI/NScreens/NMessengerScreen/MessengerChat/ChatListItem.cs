/*
 * Acts as one recycled row of the chat list and holds one widget for each message kind. Setup
 * sizes the row, activates only the widget that matches the message type and fills it. A link
 * widget that rejects its message falls back to the plain incoming or outgoing widget. The last
 * message shown is cached so that repeated calls with the same message skip the work.
 */
using SA.Messenger.Models;
using System;
using UnityEngine;

namespace UI.NScreens.NMessengerScreen.MessengerChat
{
    public class ChatListItem : MonoBehaviour
    {
        [SerializeField]
        private ChatOutgoingMessage _outgoingWidget;

        [SerializeField]
        private ChatIncomingMessage _incomingWidget;

        [SerializeField]
        private ChatSystemMessage _systemWidget;

        [SerializeField]
        private ChatLinkMessage _outgoingLinkWidget;
        [SerializeField]
        private ChatLinkMessage _incomingLinkWidget;


        /// <summary>
        /// Starts at default(DateTime), so the first Setup with a real timestamp always runs.
        /// </summary>
        private ChatListController.Message _cachedMes;

        protected UIWidget Widget => GetComponent<UIWidget>();

        public void Setup(ChatListController.Message m, int textWidth, int height)
        {
            // Messages are matched only by DateTime, so a row is not redrawn for a message with
            // the same timestamp as the cached one.
            if (_cachedMes.DateTime == m.DateTime)
            {
                return;
            }

            _cachedMes = m;
            Widget.height = height;

            // Exactly one widget matches the type. For IncomingText or OutgoingText all five stay
            // hidden, and the switch below has no case for them.
            _incomingWidget.gameObject.SetActive(m.Type == ChatListController.MessageType.Incoming);
            _outgoingWidget.gameObject.SetActive(m.Type == ChatListController.MessageType.Outgoing);
            _systemWidget.gameObject.SetActive(m.Type == ChatListController.MessageType.System);
            _incomingLinkWidget.gameObject.SetActive(m.Type == ChatListController.MessageType.IncomingLink);
            _outgoingLinkWidget.gameObject.SetActive(m.Type == ChatListController.MessageType.OutgoingLink);

            switch (m.Type)
            {
                case ChatListController.MessageType.Incoming:
                    {
                        _incomingWidget.Setup(m, textWidth);
                        break;
                    }

                case ChatListController.MessageType.Outgoing:
                    {
                        _outgoingWidget.Setup(m, textWidth);
                        break;
                    }

                case ChatListController.MessageType.System:
                    {
                        _systemWidget.Setup(m);
                        break;
                    }

                case ChatListController.MessageType.IncomingLink:
                    {
                        // Setup returns false when the text does not parse as a link. The row then
                        // shows the text in the plain widget, using the width and height computed
                        // for the link row.
                        if (!_incomingLinkWidget.Setup(m))
                        {
                            _incomingLinkWidget.gameObject.SetActive(false);
                            _incomingWidget.gameObject.SetActive(true);
                            _incomingWidget.Setup(m, textWidth);
                        }
                        break;
                    }

                case ChatListController.MessageType.OutgoingLink:
                    {
                        if (!_outgoingLinkWidget.Setup(m))
                        {
                            _outgoingLinkWidget.gameObject.SetActive(false);
                            _outgoingWidget.gameObject.SetActive(true);
                            _outgoingWidget.Setup(m, textWidth);
                        }
                        break;
                    }
            }
        }

        private void OnDisable()
        {
            _incomingWidget.gameObject.SetActive(false);
            _outgoingWidget.gameObject.SetActive(false);
            _systemWidget.gameObject.SetActive(false);
            // Changing the cached timestamp makes the next Setup on this recycled row redraw
            // instead of returning early.
            _cachedMes.DateTime = DateTime.Today;
        }
    }
}
