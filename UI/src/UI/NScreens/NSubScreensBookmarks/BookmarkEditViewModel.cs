/*
 * View model for the edit form, holding the BookmarkData that the edit view reads and overwrites.
 * Its constructors build that data from explicit fields, from an existing slot, or from a galaxy
 * entity and planet, though the view's Refresh replaces it anyway.
 */
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Screens;
using UnityEngine;
using SA.Shared.Logic.Modules.UserLogic.Bookmarks;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.UserLogic;
using UI.NScreens.NLocalMapScreen;
using UI.NWidgets.V2;
using UI.NWidgets.V2.WidgetBookmarkListItemData;
using Array = System.Array;

namespace UI.NScreens.NSubScreensBookmarks
{
    public class BookmarkEditViewParams : BaseScreenParameters
    {

    }

    public class BookmarkEditViewModel : ViewModelBase<BookmarkEditViewParams>
    {
        public BookmarkEditViewModel() { }
        public BookmarkData BookmarkData;
        
        public BookmarkEditViewModel(BookmarkData bookmarkData) => BookmarkData = bookmarkData;

        public BookmarkEditViewModel(string name, string commentary, BookmarkTypeShared type, int coordX, int coordY,
            PlanetId planetId)
        {
            BookmarkData = new BookmarkData(name, commentary, type, coordX, coordY, planetId);
        }
        
        public BookmarkEditViewModel(BookmarkSlot slot)
        {
            BookmarkData = new BookmarkData(slot);
        }
        
        /// <summary>
        /// The entity form names the bookmark after the entity's user name and gives it an empty
        /// comment, the Enemy type and the entity position cast to int as coordinates.
        /// </summary>
        public BookmarkEditViewModel(GalaxyEntity entity, PlanetId planetId)
        {
            BookmarkData = new BookmarkData(entity.UserName, string.Empty, BookmarkTypeShared.Enemy,
                (int)entity.Position.X, (int)entity.Position.Y, planetId);
        }
    }
}
