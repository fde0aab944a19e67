/*
 * Context-menu option that opens a private chat with the row's user. Setup must run with a
 * ContextMenuOptionInfo before availability is checked or the option is pressed, because both read
 * _model.
 */
namespace Assets.Scripts.UI.NWidgets.V2.WidgetRatingListItem.ContextMenuOptions {
    using global::UI.NStandalones;
    using Client.Wrappers;

    public class SendPrivateMessageContextMenuOption : BaseContextMenuOption {
        private ContextMenuOptionInfo _model;

        public override string OptionTitle => "corporationmembers_sendmessage";

        public override void Setup(object model) {
            // A direct cast, so passing any other model type throws InvalidCastException.
            _model = (ContextMenuOptionInfo) model;
        }

        /// <summary>
        /// Offered only for user rows that are not the current user.
        /// </summary>
        public override bool OptionIsAvailable => !_model.IsCorporation && !_model.IsSelf;

        protected override bool OnOptionAvailableAndPressed() {
            OpenMessenger();
            return true;
        }

        private void OpenMessenger() {
            ClientConversationStarter clientConversationStarter = GameClient.Instance.ConversationsStarter;
            clientConversationStarter.StartChatByUserId(_model.UserOrCorpId);
        }
    }
}
