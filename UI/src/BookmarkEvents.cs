/*
 * Static, app-wide event channels for bookmarks: two carry the data to open the add or edit
 * window, and three carry nothing and announce an edit (published by the edit view after saving),
 * an add or a delete.
 */
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.NWidgets.V2.WidgetBookmarkListItemData;

public class BookmarkEvents
{
    public static EventTrigger<GalaxyEntity, PlanetId> AddBookmarkWindowOpen = new EventTrigger<GalaxyEntity, PlanetId>();
    public static EventTrigger<BookmarkData> EditBookmarkWindowOpen = new EventTrigger<BookmarkData>();
    public static EventTrigger OnBookmarkEdited = new EventTrigger();
    public static EventTrigger OnBookmarkAdded = new EventTrigger();
    public static EventTrigger OnBookmarkDeleted = new EventTrigger();
}
