/*
 * Chat model for one messenger group, keyed by its group id. Deleting the chat leaves the group
 * and sending posts to it, both through the base model's Transport, and the history is kept under
 * the channel session type.
 */
using Client.Wrappers.Messenger;
using QUATELOR.Localization;
using SA.Messenger.Models;

namespace UI.NScreens.NMessengerScreen.Model
{
    /// <summary>
    /// A group chat of the messenger screen.
    /// </summary>
    public class MessengerScreenChatChannelModel : MessengerBaseChatModel
    {
        public MessengerScreenChatChannelModel(ContactGroup channel) : base(channel.GroupId)
        {
            Channel = channel;
        }

        public ContactGroup Channel { get; private set; }

        /// <summary>
        /// The group's caption, or its localized name when the caption is a locale key.
        /// </summary>
        public string ChatTitle
        {
            get
            {
                // An empty caption falls back to UniqueId; the chosen text is shown raw unless it
                // exists as a locale key.
                var caption = string.IsNullOrEmpty(Channel.Caption) ? Channel.UniqueId : Channel.Caption;
                return NLocaleSystem.HasString(caption) ? NLocaleSystem.GetString(caption) : caption;
            }
        }

        protected override SessionStorageType StorageType => SessionStorageType.Channel;

        public override void DeleteChat()
        {
            if (Transport == null)
            {
                // Fails at once without a transport, so listeners of the deletion still get an
                // answer.
                RaiseChatDeleted(false, "Messenger is not available");
                return;
            }

            Transport.LeaveGroup(Id, result => RaiseChatDeleted(result.Succeed, result.Error));
        }

        public override void SendMessage(string text)
        {
            if (Transport == null)
            {
                return;
            }

            // No callback is passed, so the outcome of the post is not observed here.
            Transport.PostToGroup(text, Id);
        }
    }
}
