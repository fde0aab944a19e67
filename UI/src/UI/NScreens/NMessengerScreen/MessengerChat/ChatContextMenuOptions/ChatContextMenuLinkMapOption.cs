/*
 * Context menu option that shows the planet carried by a link message on the global map.
 */
namespace UI.NScreens.NMessengerScreen.MessengerChat.ChatContextMenuOptions {
    using Game.GlobalMode.Helpers;

    public class ChatContextMenuLinkMapOption : ChatContextMenuBaseLinkOption {
        public override string OptionTitle =>
            "messenger_chat_contextmenu_goto";

        public override bool OptionIsAvailable =>
            true;

        protected override bool OnOptionAvailableAndPressed() {
            // This needs the base Setup to have received a ChatLinkMessageModel, since it reads
            // the model stored there.
            GlobalMapModeHelper.ShowObjectOnMap(base._linkMessageModel.LinkMessage.PlanetId);
            return true;
        }
    }
}
