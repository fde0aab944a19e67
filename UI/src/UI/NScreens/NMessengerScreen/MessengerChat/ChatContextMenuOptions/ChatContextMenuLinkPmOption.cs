/*
 * Context menu option that opens a private conversation with the sender of a link message.
 */
namespace UI.NScreens.NMessengerScreen.MessengerChat.ChatContextMenuOptions
{
    using Client.Base;
    using Client.Wrappers;

    public class ChatContextMenuLinkPmOption : ChatContextMenuBaseLinkOption {
        public override string OptionTitle =>
            "messenger_chat_contextmenu_pm";

        public override bool OptionIsAvailable =>
            true;

        protected override bool OnOptionAvailableAndPressed() {
            GameClientController instance = GameClient.Instance;
            ClientConversationStarter conversationsStarter = instance.ConversationsStarter;
            // The contact id comes from the sender of the link message stored by the base Setup,
            // so Setup must have received a ChatLinkMessageModel.
            conversationsStarter.StartChat(base._linkMessageModel.Message.Contact.ContactId);
            return true;
        }
    }
}
