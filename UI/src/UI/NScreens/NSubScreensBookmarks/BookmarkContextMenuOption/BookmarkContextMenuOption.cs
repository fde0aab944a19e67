/*
 * Context-menu options for one bookmark row. Each option receives a BookmarkContextMenuItemInfo
 * through Setup before the menu is shown, and acts on the wrapped BookmarkData when pressed.
 * Delete sends a ChangeBookmarkSlotCmd and then publishes OnBookmarkDeleted. Edit publishes
 * EditBookmarkWindowOpen with the data. Share builds a messenger link to the bookmarked galaxy
 * entity and opens the share screen.
 */
using Core;
using QUATELOR;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.SharedLogic.Commands;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.Helpers;
using UI.NScreens;
using UI.NScreens.NSubScreensBookmarks;
using UI.NScreens.NSubScreensBookmarks.BookmarkContextMenuOption;
using UI.NStandalones;
using UI.NWidgets.V2.WidgetBookmarkListItemData;

namespace UI.NScreens.NSubScreensBookmarks.BookmarkContextMenuOption
{
    public class BookmarkContextMenuItemInfo
    {
        public BookmarkContextMenuItemInfo(IBookmarkListItemData itemData)
        {
            // The cast throws InvalidCastException unless the item data is a BookmarkData or a
            // subclass such as BookmarkListItemData.
            data = (BookmarkData)itemData;
        }

        public BookmarkData data { get; private set; }
    }

    public class BookmarkDeleteContextMenuOption : BaseContextMenuOption
    {
        BookmarkContextMenuItemInfo _model;

        public override string OptionTitle => "bookmarks_delete";

        /// <summary>
        /// Setup must run before the option is pressed, because the press handler reads
        /// _model.data.
        /// </summary>
        public override void Setup(object model)
        {
            _model = (BookmarkContextMenuItemInfo)model;
        }

        public override bool OptionIsAvailable => true;

        protected override bool OnOptionAvailableAndPressed()
        {
            DeleteBookmark();
            return true;
        }

        void DeleteBookmark()
        {
            // Deletion is sent as a slot change: the slot keeps its id, planet and comment, and
            // its Type is set to -1.
            var cmd = new ChangeBookmarkSlotCmd();
            cmd.Slot = new SA.Shared.Logic.Storable.UserLogic.BookmarkSlotInfo();
            cmd.Slot.Comment = _model.data.Commentary;
            cmd.Slot.PlanetId = _model.data.PlanetID;
            cmd.Slot.Type = -1;
            cmd.Slot.Id = _model.data.Id;

            // The callback publishes OnBookmarkDeleted, and the sub-screen view answers it by
            // returning to Slots mode and refreshing the list. The failure behaviour passed is
            // ReloadOnAny.
            GameClient.Instance.Commander.EnqueueCommand(cmd, CommandFailBehaviour.ReloadOnAny, b =>
            {
                BookmarkEvents.OnBookmarkDeleted.Publish();
            }, null);
        }
    }

    public class BookmarkEditContextMenuOption : BaseContextMenuOption
    {
        BookmarkContextMenuItemInfo _model;

        public override string OptionTitle => "bookmarks_edit";

        public override void Setup(object model)
        {
            _model = (BookmarkContextMenuItemInfo)model;
        }

        public override bool OptionIsAvailable => true;

        protected override bool OnOptionAvailableAndPressed()
        {
            OpenEditBookmarks();
            return true;
        }

        private void OpenEditBookmarks()
        {
            // The sub-screen view listens for this event, builds a fresh edit panel and fills it
            // from this data.
            BookmarkEvents.EditBookmarkWindowOpen.Publish(_model.data);
        }
    }

    public class BookmarkShareContextMenuOption : BaseContextMenuOption
    {
        BookmarkContextMenuItemInfo _model;

        public override string OptionTitle => "bookmarks_share";

        public override void Setup(object model)
        {
            _model = (BookmarkContextMenuItemInfo)model;
        }

        public override bool OptionIsAvailable => true;

        protected override bool OnOptionAvailableAndPressed()
        {
            OpenShareBookmarks();
            return true;
        }

        private void OpenShareBookmarks()
        {
            // The shared link is built from whatever GetEntity returns for the bookmarked planet
            // id.
            var galaxyEntity = GameClient.Instance.User.Galaxy.GetEntity(_model.data.PlanetID);
            NMessengerScreen.MessengerChat.LinkMessage linkMessage = new NMessengerScreen.MessengerChat.LinkMessage(galaxyEntity);
            ShowUIScreen.ShowShareLinkSubScreen(linkMessage);
        }
    }
}
