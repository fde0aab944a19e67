/*
 * Bookmark kinds for bookmark sub-screens: enemy, friend, farm, other.
 */
namespace UI.NScreens.NSubScreensBookmarks
{
    public enum BookmarkTypeState
    {
        Enemy,
        Friend,
        Farm,
        Other,
    }
}
