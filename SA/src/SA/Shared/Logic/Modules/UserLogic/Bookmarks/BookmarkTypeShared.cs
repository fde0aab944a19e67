/*
 * Bookmark categories; Deleted uses -1, outside the 0–3 category values.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Bookmarks {
    public enum BookmarkTypeShared {
        Deleted = -1,
        Enemy = 0,
        Friend = 1,
        Farm = 2,
        Other = 3,
    }
}
