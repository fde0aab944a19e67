/*
 * Context menu option that opens a private conversation with the contact whose id Setup supplies.
 */
namespace UI.NScreens.NMessengerScreen.MessengerChat.ChatContextMenuOptions {
    using Client.Base;
    using Client.Wrappers;
    using System.Runtime.CompilerServices;
    using UI.NScreens.NMessengerScreen.MessengerChat;
    using UI.NStandalones;

    public class ChatContextMenuPrivateMessageOption : BaseContextMenuOption {
        private long _contactId;

        public override string OptionTitle =>
            "messenger_chat_contextmenu_pm";

        public override bool OptionIsAvailable =>
            true;

        protected override bool OnOptionAvailableAndPressed() {
            GameClientController instance = GameClient.Instance;
            ClientConversationStarter conversationsStarter = instance.ConversationsStarter;
            // Uses the id stored by Setup; before Setup that id is 0.
            conversationsStarter.StartChat(this._contactId);
            return true;
        }

        public override void Setup(object model) {
            // The chat row passes a contact id here. Unboxing fails for any model that is not a
            // boxed long.
            this._contactId = (long) model;
        }
    }
}
