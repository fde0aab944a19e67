/*
 * State for the bookmark list screen: the selected tab, the free slot count and five lists of list
 * items. FillBookmarksListData rebuilds the full list from the user's current slots, and
 * SortBookmarks then splits it by type. The view sets BookmarkCurrentListData to one of the type
 * lists, so it aliases that list rather than copying it.
 */
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.NWidgets.V2.WidgetBookmarkListItemData;
using System;
using System.Collections.Generic;
using QUATELOR.Screens;
using QUATELOR.Widgets.WrapContent;
using SA.Shared.Logic.Modules.UserLogic.Bookmarks;
using UI.NScreens.NLocalMapScreen;
using UI.NWidgets.V2;
using UnityEngine;

namespace UI.NScreens.NSubScreensBookmarks
{
    public class BookmarkSlotsViewParams : BaseScreenParameters
    {
        /// <summary>
        /// The selected tab, which the view reads to choose the current list and writes from the
        /// tab toggles.
        /// </summary>
        public BookmarkTypeState CurrentState;
    }

    public class BookmarkSlotsViewModel : ViewModelBase<BookmarkSlotsViewParams>
    {
        public BookmarkSlotsViewModel() { }

        public BookmarkMode CurrentMode { get; private set; }
        /// <summary>
        /// Copied from the user's free bookmark slot count on each refresh; zero makes the list
        /// show one additional row instead of empty ones.
        /// </summary>
        public int EmptySlotsCount;
        public List<BookmarkListItemData> BookmarkFullListData = new List<BookmarkListItemData>();
        public List<BookmarkListItemData> BookmarkCurrentListData = new List<BookmarkListItemData>();
        public List<BookmarkListItemData> BookmarkEnemiesListData = new List<BookmarkListItemData>();
        public List<BookmarkListItemData> BookmarkFriendsListData = new List<BookmarkListItemData>();
        public List<BookmarkListItemData> BookmarkFarmListData = new List<BookmarkListItemData>();
        public List<BookmarkListItemData> BookmarkOtherListData = new List<BookmarkListItemData>();
        

        public void FillBookmarksListData()
        {
            BookmarkFullListData.Clear();
            for (var i = 0; i < GameClient.Instance.User.Bookmarks.Slots.Count; i++)
            {
                BookmarkFullListData.Add(new BookmarkListItemData(GameClient.Instance.User.Bookmarks.Slots[i]));
            }
        }

        public void SortBookmarks()
        {
            // Type lists are cleared first so repeated sorts don't duplicate entries. Items keep
            // the full list's order and are the same instances, and types outside the four are
            // dropped.
            BookmarkEnemiesListData.Clear();
            BookmarkFriendsListData.Clear();
            BookmarkFarmListData.Clear();
            BookmarkOtherListData.Clear();
            for (var i = 0; i < BookmarkFullListData.Count; i++)
            {
                switch (BookmarkFullListData[i].Type)
                {
                    case BookmarkTypeShared.Enemy:
                        BookmarkEnemiesListData.Add(BookmarkFullListData[i]);
                        break;
                    case BookmarkTypeShared.Friend:
                        BookmarkFriendsListData.Add(BookmarkFullListData[i]);
                        break;
                    case BookmarkTypeShared.Farm:
                        BookmarkFarmListData.Add(BookmarkFullListData[i]);
                        break;
                    case BookmarkTypeShared.Other:
                        BookmarkOtherListData.Add(BookmarkFullListData[i]);
                        break;
                }
            }
        }
    }
}
