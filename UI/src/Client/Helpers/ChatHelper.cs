/*
 * Chat text and channel helpers for the messenger UI. Chat regions link a device language or a
 * saved region preference to a channel group id. That group id decides which public channel sorts
 * ahead of the others. Message text that starts with the link prefix is treated as a JSON link
 * message. Preview and display text are built with BBCode styling, optional truncation and
 * optional profanity filtering.
 */
using Newtonsoft.Json;
using SA.Messenger.Models;
using SA.Shared.Logic.Parameters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Core;
using Core.Utilities.Other;
using QUATELOR.Common.Helpers.BBCode;
using QUATELOR.Localization;
using SA.ExtensionMethods;
using UI.NScreens.NMessengerScreen.MessengerChat;
using UI.NScreens.NMessengerScreen.Model;
using UnityEngine;
using Debug = UnityEngine.Debug;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace Client.Helpers {
    public static class ChatHelper {
        /// <summary>
        /// BBCode colour tags that callers can pass as styles for the nickname and message parts of
        /// chat and messenger previews.
        /// </summary>
        public const string ChatPreviewNicknameColor = "[b1dbf5]";
        public const string ChatPreviewMessageColor = "[7ab4d2]";
        public const string MessengerPreviewNicknameColor = "[0A5187]";
        public const string MessengerPreviewMessageColor = "[13619D]";

        /// <summary>
        /// Channel ids treated as public regional channels when weighting channels for sorting; it
        /// is separate from RegionGroupMap, so an id listed here but not mapped there still gets a
        /// public weight.
        /// </summary>
        public static readonly string[] PublicGroupIds = new[] {
            "RUSSIA_GROUP",
            "POLAND_GROUP",
            "TURKEY_GROUP",
            "GERMAN_GROUP",
            "ENGLAND_GROUP",
            "SWEDEN_GROUP",
            "CANADA_GROUP",
            "IRELAND_GROUP",
            "DENMARK_GROUP",
            "FINLAND_GROUP",
            "NORWAY_GROUP",
        };

        /// <summary>
        /// Maps the device language to a chat channel group and game region; languages without an
        /// entry fall back to English in GetDefaultChatRegion.
        /// </summary>
        public static readonly Dictionary<SystemLanguage, ChatRegion> RegionGroupMap = new Dictionary<SystemLanguage, ChatRegion> {
            {
                SystemLanguage.Russian, new ChatRegion {
                    ChannelGroupID = "RUSSIA_GROUP",
                    Region = GameParameters.Regions.Russia
                }
            }, {
                SystemLanguage.Polish, new ChatRegion {
                    ChannelGroupID = "POLAND_GROUP",
                    Region = GameParameters.Regions.Poland
                }
            },
            {
                SystemLanguage.Turkish, new ChatRegion {
                    ChannelGroupID = "TURKEY_GROUP",
                    Region = GameParameters.Regions.Turkey
                }
            },
            {
                SystemLanguage.German, new ChatRegion {
                    ChannelGroupID = "GERMAN_GROUP",
                    Region = GameParameters.Regions.Germany
                }
            },
            {
                SystemLanguage.English, new ChatRegion {
                    ChannelGroupID = "ENGLAND_GROUP",
                    Region = GameParameters.Regions.GreatBritain
                }
            }, {
                SystemLanguage.Swedish, new ChatRegion {
                    ChannelGroupID = "SWEDEN_GROUP",
                    Region = GameParameters.Regions.Sweden
                }
            },
            {
                SystemLanguage.Danish, new ChatRegion {
                    ChannelGroupID = "DENMARK_GROUP",
                    Region = GameParameters.Regions.Denmark
                }
            }, {
                SystemLanguage.Finnish, new ChatRegion {
                    ChannelGroupID = "FINLAND_GROUP",
                    Region = GameParameters.Regions.Finland
                }
            },
            {
                SystemLanguage.Norwegian, new ChatRegion {
                    ChannelGroupID = "NORWAY_GROUP",
                    Region = GameParameters.Regions.Norway
                }
            }
        };

        /// <summary>
        /// Reads the saved region preference on each access rather than caching it, so sorting sees
        /// preference changes at once.
        /// </summary>
        public static GameParameters.Regions ChatRegion => Core.MainApplication.Instance.Preferences.ChatRegion;

        private static readonly Dictionary<string, string> DefaultGroupIdForLangGroup = new Dictionary<string, string> {
            {"ru", "RUSSIA_GROUP"},
            {"en", "ENGLAND_GROUP"},
            {"de", "GERMAN_GROUP"}
        };

        public const string WorldGroupId = "WORLD_GROUP";
        private const int MaxSymbolsInShortMessage = 100;

        /// <summary>
        /// Channels sort by ascending weight: weight 0 first, then the user's own group (5), then
        /// the world chat (10), then other public channels (15), then null models (20).
        /// </summary>
        private const int SortWeightChatWorld = 10;
        private const int SortWeightChatCorp = 0;
        private const int SortWeightChatUserRegion = 15;
        private const int SortWeightChatOtherRegions = 15;
        private const int SortWeightChatUserLanguageRegion = 5;
        private const int SortWeightChatNull = 20;

        private static string LinkPrefix => "œ╘";

        /// <summary>
        /// Finds the map entry whose Region equals the preferred region; a region with no entry
        /// yields WorldGroupId.
        /// </summary>
        public static string GetChatGroup() {
            var userRegion = ChatRegion;
            var currentUserRegion = RegionGroupMap.Values.FirstOrDefault(chatRegion => chatRegion.Region == userRegion);

            return currentUserRegion != null ? currentUserRegion.ChannelGroupID : WorldGroupId;
        }
        /// <summary>
        /// TryGetValue leaves the out value null for an unmapped language, so the English entry is
        /// used instead.
        /// </summary>
        public static ChatRegion GetDefaultChatRegion() {
            ChatRegion defaultChatRegion;

            RegionGroupMap.TryGetValue(Application.systemLanguage, out defaultChatRegion);

            var defaultRegionId = defaultChatRegion ?? RegionGroupMap[SystemLanguage.English];

            return defaultRegionId;
        }


        /// <summary>
        /// Builds a one-line preview with an optional styled nickname before the message text; only
        /// the message part gets messageStyle.
        /// </summary>
        public static string TransformMessageTextForPreview(Message message, long selfContactId, bool includeNickname,
            IBBCodeTag[] nicknameStyle = null, IBBCodeTag[] messageStyle = null, int maxSymbols = -1, bool includeCorpTag = false, bool useEllipsis = true) {
            // A negative maxSymbols, including the default -1, means the 100-character limit.
            if (maxSymbols < 0) {
                maxSymbols = MaxSymbolsInShortMessage;
            }

            var messageLength = message.Text.Length;
            var linkPrefixLength = LinkPrefix.Length;
            var isLink = IsLink(messageLength, linkPrefixLength, message.Text);
            var builder = new StringBuilder();
            if (includeNickname) {
                var senderNickname = FormatNickname(message, selfContactId, nicknameStyle, includeCorpTag);
                builder.Append(senderNickname);
            }

            var messageText = string.Empty;
            // The text after the prefix must parse as a LinkMessage; if parsing yields null,
            // isLink is reset and the raw text, prefix included, takes the plain-text path below.
            if (isLink) {
                var link = message.Text.Substring(linkPrefixLength, messageLength - linkPrefixLength);
                var linkMsg = TryParseLinkMessage(link);
                isLink = linkMsg != null;

                if (isLink) {
                    // A link preview shows the owner and planet coordinates, for example owner Bob
                    // at X 4, Y 7 gives "Bob [c][EEEEEE](4 : 7)[-][/c]"; link previews are never
                    // truncated.
                    var planetId = string.Format("({0} : {1})", linkMsg.PlanetId.X, linkMsg.PlanetId.Y);
                    messageText += $"{linkMsg.Owner} [c][EEEEEE]{planetId}[-][/c]";
                }
            }

            if (!isLink) {
                // Truncation keeps maxSymbols - 3 characters plus "...", so a 150-character text
                // with a limit of 100 becomes 97 characters and "...", 100 in all. When
                // useEllipsis is false the full text is kept regardless of length. A limit below 3
                // with longer text makes Substring throw.
                var messageToInsert = messageLength > maxSymbols && useEllipsis
                    ? message.Text.Substring(0, maxSymbols - 3) + "..."
                    : message.Text;

                messageText += messageToInsert;
            }

            builder.Append(BBCodeTagHelper.ApplyStyleToText(messageText, messageStyle));

            var previewText = builder.ToString();
            previewText = previewText.ToOneString();
            return previewText;
        }

        /// <summary>
        /// Produces "[Tag]Name:" with the styled part ending at the colon; the optional trailing
        /// space sits outside the style tags. For the user's own messages, the localized "You"
        /// replaces the sender nickname.
        /// </summary>
        public static string FormatNickname(Message message, long selfContactId, IBBCodeTag[] nicknameStyle, bool includeCorpTag = false, bool appendWhitespace = true) {
            var builder = new StringBuilder();

            var nickname = string.Empty;
            if (includeCorpTag && !string.IsNullOrEmpty(message.Sender.CorpTag)) {
                nickname += $"[{message.Sender.CorpTag}]";
            }

            var isSelf = message.IsFrom(selfContactId);

            nickname += isSelf ? NLocaleSystem.GetString("You") : message.Sender.Nickname;
            nickname += ":";
            builder.Append(BBCodeTagHelper.ApplyStyleToText(nickname, nicknameStyle));
            if (appendWhitespace) {
                builder.Append(" ");
            }
            var previewText = builder.ToString();
            previewText = previewText.ToOneString();
            return previewText;
        }

        public static LinkMessage TryParseLinkMessage(string posibleLinkMessageJson) {
            LinkMessage linkMessage;
            try {
                // The Error callback marks each serialization error handled, so Json.NET skips bad
                // members and may return a partly filled object instead of throwing. Exceptions
                // that still escape are logged and turned into null.
                linkMessage = JsonConvert.DeserializeObject<LinkMessage>(posibleLinkMessageJson,
                    new JsonSerializerSettings {
                        Error = (sender, args) => {
                            args.ErrorContext.Handled = true;
                        }
                    });
            } catch (Exception e) {
                uLogger.Log(e.ToString(), uLogLevel.Exception);
                return null;
            }

            return linkMessage;
        }

        public static string GetMessageText(Message message, long selfContactId) {
            var messageText = GetMessageText(message.Text,
                GetMessageType(message, selfContactId));
            return messageText;
        }

        /// <summary>
        /// Link messages return only the text after the prefix, unparsed and unfiltered. Link type
        /// here depends only on the prefix, not on successful parsing. Other messages pass through
        /// the profanity filter only when the FilterIncomingMessages setting is on.
        /// </summary>
        public static string GetMessageText(string text, ChatListController.MessageType messageType) {
            var messageText = IsLink(messageType) 
                ? text.Substring(LinkPrefix.Length, text.Length - LinkPrefix.Length)
                : Core.MainApplication.Instance.ApplicationSettings.FilterIncomingMessages
                    ? ProfanityFilter.Instance.RemoveBadWords(text)
                    : text;
            return messageText;
        }

        public static ChatListController.MessageType GetMessageType(Message message, long selfContactId) {
            return GetMessageType(message, message.Text.Length, LinkPrefix.Length, selfContactId);
        }

        public static string FormatNickname(Contact contact) {
            return contact.GetFullName();
        }

        /// <summary>
        /// Comparison for List.Sort-style ordering by weight. Because the user-region and
        /// other-region weights are both 15, any two such public channels with non-empty titles are
        /// ordered by ordinal title comparison. With an empty title the weights compare equal and
        /// give 0.
        /// </summary>
        public static int SortChannels(MessengerScreenChatChannelModel a, MessengerScreenChatChannelModel b) {
            var weightB = GetChannelWeight(b);
            var weightA = GetChannelWeight(a);
            if (weightA == SortWeightChatUserRegion && weightB == SortWeightChatUserRegion &&
                !string.IsNullOrEmpty(a.ChatTitle) && !string.IsNullOrEmpty(b.ChatTitle)) {
                return string.Compare(a.ChatTitle, b.ChatTitle, StringComparison.Ordinal);
            }

            return weightA.CompareTo(weightB);
        }

        /// <summary>
        /// A channel that is neither the world chat nor listed in PublicGroupIds, for example a
        /// corporation channel, gets weight 0 and sorts first.
        /// </summary>
        public static int GetChannelWeight(MessengerScreenChatChannelModel model) {
            if (model == null || model.Channel == null) {
                return SortWeightChatNull;
            }
            var id = model.Channel.UniqueId;
            var isWorldChat = id == WorldGroupId;
            var isPublic = PublicGroupIds.Contains(id);
            if (isWorldChat) {
                return SortWeightChatWorld;
            }

            if (isPublic) {
                // The group derived from the region preference takes priority over the group
                // derived from the device language.
                var chatGroup = GetChatGroup();
                if (chatGroup == model.Channel.UniqueId) {
                    return SortWeightChatUserLanguageRegion;
                }

                if (RegionGroupMap.ContainsKey(Application.systemLanguage)) {
                    var userLanguageGroup = RegionGroupMap[Application.systemLanguage].ChannelGroupID;
                    if (id == userLanguageGroup) {
                        return SortWeightChatUserRegion;
                    }
                }

                return SortWeightChatOtherRegions;
            }

            return SortWeightChatCorp;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of input and writes each byte as two lowercase hex digits, so the
        /// 16-byte MD5 digest becomes a 32-character string. The caller supplies and owns the MD5
        /// instance.
        /// </summary>
        public static string GetMd5Hash(MD5 md5Hash, string input) {
            var data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
            var sBuilder = new StringBuilder();

            for (var i = 0; i < data.Length; i++) {
                sBuilder.Append(data[i].ToString("x2"));
            }

            return sBuilder.ToString();
        }

        private static ChatListController.MessageType GetMessageType(Message message, int messageLength,
            int linkPrefixLength, long selfContactId) {

            var isFromYou = message.IsFrom(selfContactId);

            var isLink = IsLink(messageLength, linkPrefixLength, message.Text);

            var messageType = GetMessageType(isLink, isFromYou);

            return messageType;
        }

        /// <summary>
        /// Direction comes from the sender check and link-ness from the prefix, giving one of four
        /// message types.
        /// </summary>
        private static ChatListController.MessageType GetMessageType(bool isLink, bool isFromYou) {

            if (isFromYou) {
                return isLink ? ChatListController.MessageType.OutgoingLink : ChatListController.MessageType.Outgoing;
            }

            return isLink ? ChatListController.MessageType.IncomingLink : ChatListController.MessageType.Incoming;
        }

        private static bool IsLink(int messageLength, int linkPrefixLength, string messageText) {
            // The length must be strictly greater than the prefix length, so a text that is only
            // the prefix is not a link. This check also keeps the Substring call in range.
            var isLink = messageLength > linkPrefixLength && messageText.Substring(0, linkPrefixLength) == LinkPrefix;
            return isLink;
        }

        private static bool IsLink(ChatListController.MessageType messageType) {
            return messageType == ChatListController.MessageType.IncomingLink ||
                   messageType == ChatListController.MessageType.OutgoingLink;
        }
    }
}
