/*
 * Mutable holder for one bookmark: its slot id, comment, type, target planet and the planet
 * owner's name.
 */
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Bookmarks
{
    public class BookmarkSlot
    {
        public int Id { get; set; }
        public string Comment { get; set; }
        public BookmarkTypeShared TypeShared { get; set; }
        public PlanetId PlanetId { get; set; }
        public string UserName { get; set; }
    }
}
