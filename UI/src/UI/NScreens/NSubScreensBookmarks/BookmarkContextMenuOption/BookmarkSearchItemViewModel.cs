/*
 * Declares a class with only an empty parameterless constructor and no members.
 */
namespace UI.NScreens.NSubScreensBookmarks.BookmarkContextMenuOption
{
    public class BookmarkSearchItemViewModel
    {
        public BookmarkSearchItemViewModel()
        {
        }
    }
}
