/*
 * View model for adding a bookmark, holding one BookmarkData that callers build from nothing, from
 * an existing slot, or from a galaxy entity and planet. The entity form defaults the type to
 * Enemy, leaves the comment empty and uses the entity's user name as the name.
 */
using System;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Screens;
using SA.Shared.Logic.Modules.UserLogic.Bookmarks;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.NScreens.NLocalMapScreen;
using UI.NWidgets.V2;
using UI.NWidgets.V2.WidgetBookmarkListItemData;
using UnityEngine;

namespace UI.NScreens.NSubScreensBookmarks
{
    public class BookmarkAddViewParams : BaseScreenParameters
    {

    }

    public class BookmarkAddViewModel : ViewModelBase<BookmarkAddViewParams>
    {
        public BookmarkAddViewModel() { }
        public BookmarkData BookmarkData;
        
        public BookmarkAddViewModel(BookmarkData bookmarkData) => BookmarkData = bookmarkData;

        public BookmarkAddViewModel(BookmarkSlot slot)
        {
            BookmarkData = new BookmarkData(slot);
        }
        
        /// <summary>
        /// Position coordinates are cast to int for the stored X and Y, and the planet id passed in
        /// becomes the bookmark's planet.
        /// </summary>
        public BookmarkAddViewModel(GalaxyEntity entity, PlanetId planetId)
        {
            BookmarkData = new BookmarkData(entity.UserName, string.Empty, BookmarkTypeShared.Enemy,
                (int)entity.Position.X, (int)entity.Position.Y, planetId);
            BookmarkData.Name = entity.UserName;
            var serverHistoryRequest = new SA.Shared.Logic.Storable.UserLogic.BookmarkSlotInfo();
            serverHistoryRequest.Comment = BookmarkData.Commentary;
            serverHistoryRequest.PlanetId = BookmarkData.PlanetID;
            serverHistoryRequest.Type = (int) BookmarkData.Type;
            BookmarkData.PlanetID = planetId;
        }
    }
}
