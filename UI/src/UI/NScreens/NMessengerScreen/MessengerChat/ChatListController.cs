/*
 * Drives the virtualized chat list. It keeps four parallel lists (message hashes, messages, text
 * widths and row heights) and measures every message once when it is added, so the wrap content
 * can lay out rows without building them. Setup replaces or merges the whole list and recomputes
 * all sizes. AddMessage appends one message and its height. OnInitializeItem fills a recycled row
 * from the stored message and its precomputed sizes. Message, MessageType and MessageDestination
 * describe the data that every chat widget receives.
 */
using Client.Helpers;
using Core.Resources.Dynamic;
using JetBrains.Annotations;
using QUATELOR.Widgets.WrapContent;
using SA;
using SA.ExtensionMethods;
using SA.Messenger.Models;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.NStandalones;
using UnityEngine;

namespace UI.NScreens.NMessengerScreen.MessengerChat
{
    public class ChatListController : MonoBehaviour, IWrapOwner
    {
        [SerializeField]
        private NVarWrapContent _wrapper;
        [SerializeField]
        private UILabel _incomingLabelExample;
        [SerializeField]
        private UILabel _outgoingLabelExample;
        [SerializeField]
        private UILabel _nickLabelExample;
        [SerializeField]
        private UILabel _timeLabelExample;
        [SerializeField]
        private UIWidget _maxIncomingTextSize;
        [SerializeField]
        private UIWidget _maxOutgoingTextSize;

        private const int SystemMessageHeight = 60;
        private const int LinkMessageHeight = 80;
        private const int IncomingMessageAdditionalHeight = 56;
        private const int OutgoingMessageAdditionalHeight = 56;
        /// <summary>
        /// Hashes are used only to drop duplicates in AddMessage. _messages, _textWidths and
        /// _widgetHeights must stay the same length and in the same order, because OnInitializeItem
        /// indexes all three with the same realIndex.
        /// </summary>
        private List<string> _hashes = new List<string>();
        private List<Message> _messages = new List<Message>();
        private List<float> _textWidths = new List<float>();
        private List<float> _widgetHeights = new List<float>();

        /// <summary>
        /// Updated through AddWrapperGoToIndex on every row initialization, including rows that end
        /// up hidden.
        /// </summary>
        private Dictionary<GameObject, int> _goToRealIndexes =
            new Dictionary<GameObject, int>();

        /// <summary>
        /// Width and height lists are cleared first because the loop below recomputes them for the
        /// whole resulting message list.
        /// </summary>
        public void Setup([NotNull]List<Message> messages, bool fromHistory = false)
        {
            _textWidths.Clear();
            _widgetHeights.Clear();
            FillHashes(messages);

            if (fromHistory)
            {
                // With history, Union puts the incoming older messages first and then the existing
                // ones. It drops entries that are equal by struct value, which compares every
                // field and not only Hash.
                var newMessages = messages.Union(_messages);
                _messages = newMessages.ToList();
            }
            else
            {
                _messages = messages;
            }

            foreach (var m in _messages)
            {
                HandleMessage(m);
            }

            _wrapper.onInitializeItem += OnInitializeItem;
            _wrapper.minIndex = 0;
            // Set from the merged _messages, so after a history merge every message index can be
            // requested.
            _wrapper.maxIndex = _messages.Count;

            _wrapper.SetChildrensPosition(_widgetHeights);
            _wrapper.SetChildrensPosition(_widgetHeights);

            if (!fromHistory)
            {
                _wrapper.ScrollToBottom();
            }
        }

        /// <summary>
        /// A message whose Hash has already been seen is ignored, including hashes collected by
        /// FillHashes during Setup.
        /// </summary>
        public void AddMessage(Message newMessage, bool scrollToBot = false)
        {
            if (_hashes.Contains(newMessage.Hash))
            {
                return;
            }

            _hashes.Add(newMessage.Hash);
            _messages.Add(newMessage);
            HandleMessage(newMessage);

            // HandleMessage has just appended this message's height, so Last() is the height of
            // the new row.
            _wrapper.AddChildPosition(_widgetHeights.Last());

            if (scrollToBot)
            {
                _wrapper.ScrollToBottom(false);
            }
        }
  

        public void DisableChilds()
        {
            foreach (Transform kid in _wrapper.transform)
            {
                kid.gameObject.SetActive(false);
            }
        }

        private void OnDisable()
        {
            _wrapper.onInitializeItem -= OnInitializeItem;
        }

        /// <summary>
        /// System and link messages have fixed heights and a width of 0. Text messages are measured
        /// against sample labels.
        /// </summary>
        private void HandleMessage(Message m)
        {
            if (m.Type == MessageType.System)
            {
                _textWidths.Add(0.0f);
                _widgetHeights.Add(SystemMessageHeight);
            }
            else if (m.Type == MessageType.IncomingLink || m.Type == MessageType.OutgoingLink)
            {
                _textWidths.Add(0.0f);
                _widgetHeights.Add(LinkMessageHeight);
            }
            else
            {
                // The nick plus its trailing space and the time set the minimum bubble width, so
                // the header always fits on one line.
                var oneLineSizeNick = _nickLabelExample.CalculateOneLineSize(m.Nick + " ").x;
                var oneLineSizeTime = _timeLabelExample.CalculateOneLineSize(m.DateTime.ToLocalTime().ToString("H:mm")).x;
                var oneLineSizeNickTime = oneLineSizeNick + oneLineSizeTime;

                UIWidget maxTextSize;
                UILabel textLabel;
                var addHeight = 0;

                // Every type other than Incoming (Outgoing, IncomingText, OutgoingText) is
                // measured with the outgoing sample and limits.
                switch (m.Type)
                {
                    case MessageType.Incoming:
                        {
                            maxTextSize = _maxIncomingTextSize;
                            textLabel = _incomingLabelExample;
                            addHeight = IncomingMessageAdditionalHeight;
                            break;
                        }

                    default:
                        {
                            maxTextSize = _maxOutgoingTextSize;
                            textLabel = _outgoingLabelExample;
                            addHeight = OutgoingMessageAdditionalHeight;
                            break;
                        }
                }

                // The first pass lets the label grow freely to find the unwrapped width of the
                // text.
                textLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
                textLabel.text = m.MessageText;
                Vector2 size = textLabel.printedSize;

                // Example: with a nick and time of 70 px, a 50 px text is widened to 70. A 500 px
                // text with a 300 px maximum is narrowed to 300 and wraps.
                if (size.x > maxTextSize.width)
                {
                    size.x = maxTextSize.width;
                }
                else if (size.x < oneLineSizeNickTime)
                {
                    size.x = oneLineSizeNickTime;
                }

                _textWidths.Add(Mathf.CeilToInt(size.x));

                // The second pass fixes the width and lets the label grow only in height, so
                // printedSize.y gives the wrapped height.
                textLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
                textLabel.width = Mathf.CeilToInt(size.x);
                textLabel.text = m.MessageText;
                size = textLabel.printedSize;
                // Example: a wrapped height of 43.6 gives 56 + 43 = 99 px for the row.
                var multilineSizeY = addHeight + Mathf.FloorToInt(size.y);
                _widgetHeights.Add(multilineSizeY);
            }
        }

        private void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
        {
            this.AddWrapperGoToIndex(go, realIndex, _goToRealIndexes);

            // maxIndex equals Count, so the wrapper may ask for one index past the last message,
            // and that row is hidden here.
            if (realIndex < 0 || realIndex >= _messages.Count)
            {
                go.SetActive(false);
                return;
            }

            var item = go.GetComponent<ChatListItem>();
            var message = _messages[realIndex];
            item.Setup(message, (int)_textWidths[realIndex], (int)_widgetHeights[realIndex]);
            go.SetActive(true);
        }

        /// <summary>
        /// Hashes are kept across calls, so a later AddMessage with a message already passed to
        /// Setup is ignored.
        /// </summary>
        private void FillHashes(List<Message> messages)
        {
            messages.ForEach((message)=>
            {
                if (!_hashes.Contains(message.Hash))
                {
                    _hashes.Add(message.Hash);
                }
            });
        }
        public enum MessageDestination
        {
            WorldGroup,
            CorporationGroup,
            PublicGroup,
            PrivateContact,
            PrivateGroup
        }

        public enum MessageType
        {
            Incoming,
            Outgoing,
            System,
            IncomingLink,
            OutgoingLink,
            IncomingText,
            OutgoingText,
        }

        public struct Message
        {
            public string Hash;

            public BasicContact Contact;

            public MessageType Type;

            public string Nick;

            public Texture Icon;

            public DateTime DateTime;

            public string MessageText;

            public string SpriteName;

            public MessageDestination MessageDestination;

            /// <summary>
            /// Only PrivateContact counts as private, and PrivateGroup matches none of these flags.
            /// </summary>
            public bool IsPrivate => MessageDestination == MessageDestination.PrivateContact;
            public bool IsWorld => MessageDestination == MessageDestination.WorldGroup;
            public bool IsCorporation => MessageDestination == MessageDestination.CorporationGroup;
            public bool IsPublic => MessageDestination == MessageDestination.PublicGroup;
        }
    }
}
