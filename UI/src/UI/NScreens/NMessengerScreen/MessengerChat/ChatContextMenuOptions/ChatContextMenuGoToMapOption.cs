/*
 * Context menu option that asks the commander for a contact's planet and shows that planet on the
 * global map.
 */
namespace UI.NScreens.NMessengerScreen.MessengerChat.ChatContextMenuOptions {
    using Client.Base;
    using Game.GlobalMode.Helpers;
    using SA.Shared.Logic.Modules.World.GalaxyLogic;
    using System.Runtime.CompilerServices;
    using UI.NStandalones;

    public class ChatContextMenuGoToMapOption : BaseContextMenuOption {
        private long _contactId;

        public override string OptionTitle =>
            "corporationmembers_onmap";

        public override bool OptionIsAvailable =>
            true;

        protected override bool OnOptionAvailableAndPressed() {
            // An id of zero, the default before Setup, makes the press report false.
            if (this._contactId == 0L) {
                return false;
            }
            GameClientController instance = GameClient.Instance;
            // The map moves only inside the callback, and only when the returned id differs from a
            // default PlanetId. The method returns true without waiting for the callback.
            instance.Commander.GetPlanetIdByContactId(this._contactId, delegate (PlanetId id) {
                if (id != new PlanetId()) {
                    GlobalMapModeHelper.ShowObjectOnMap(id);
                }
            });
            return true;
        }

        public override void Setup(object model) {
            // The model must be a boxed long; unboxing any other type throws.
            this._contactId = (long) model;
        }
    }
}
