/*
 * Tracks which bookmark panel is shown and maps it to a header localization key. SwitchMode stores
 * the new mode and then raises ScreenModeChanged, which the view handles to update the header,
 * back button and visible panel.
 */
using System;
using System.Collections.Generic;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Screens;
using UI.NWidgets.V2;
using UI.NWidgets.V2.WidgetBookmarkListItemData;

namespace UI.NScreens
{
    public class BookmarkSubScreenViewModel : ViewModelBase<SubwindowScreenParameters>
    {
        private static readonly Dictionary<BookmarkMode, string> HeaderKeys =
            new Dictionary<BookmarkMode, string>()
            {
                {BookmarkMode.Add, "bookmarks_header_add_bookmark"},
                {BookmarkMode.Slots, "bookmarks_header_bookmarks"},
                {BookmarkMode.Edit, "bookmarks_header_edit_bookmark"},
            };

        /// <summary>
        /// The empty default handler lets SwitchMode invoke the event even when nothing has
        /// subscribed.
        /// </summary>
        public event Action ScreenModeChanged = () => { };
        public List<BookmarkListItemData> RatingListData = new List<BookmarkListItemData>();

        public BookmarkMode CurrentMode { get; private set; }
        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for any mode not listed in
        /// HeaderKeys; only Add, Slots and Edit are mapped.
        /// </summary>
        public string HeaderKey => HeaderKeys[CurrentMode];
        public bool ShowBackButton => true;

        public void SwitchMode(BookmarkMode newMode)
        {
            CurrentMode = newMode;
            ScreenModeChanged.Invoke();
        }
    }
}
