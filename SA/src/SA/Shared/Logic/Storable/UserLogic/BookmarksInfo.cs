/*
 * Stored bookmarks: BookmarksInfo holds a count of available bookmarks and an array of slots. Each
 * slot keeps an id, a comment, an integer type and a planet id. Nothing in these classes ties the
 * count to the length of Slots.
 */
using MessagePack;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using System;

namespace SA.Shared.Logic.Storable.UserLogic {
    [MessagePackObject]
    public sealed class BookmarksInfo {
        public BookmarksInfo() {
        }

        [Key(0)]
        public int AvaibleBookmarks {
            get;
            set;
        }

        [Key(1)]
        public BookmarkSlotInfo[] Slots {
            get;
            set;
        }
    }

    [MessagePackObject]
    public sealed class BookmarkSlotInfo {
        public BookmarkSlotInfo() {
        }

        [Key(0)]
        public int Id {
            get;
            set;
        }

        [Key(1)]
        public string Comment {
            get;
            set;
        }

        [Key(2)]
        public int Type {
            get;
            set;
        }

        [Key(3)]
        public PlanetId PlanetId {
            get;
            set;
        }
    }
}
