/*
 * Bookmark list row data derived from BookmarkData, built either from explicit fields or from a
 * stored bookmark slot. The slot constructor also looks up the galaxy entity at the slot's planet.
 * For a planet, it sets a display name, level and avatar URL; every other field is copied from the
 * slot.
 */
using SA.Shared.Logic.Modules.UserLogic.Bookmarks;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Client;
using Core;
using QUATELOR.Localization;
using UI.NWidgets.V2.WidgetBookmarkListItemData;

namespace UI.NWidgets.V2.WidgetBookmarkListItemData
{
    public class BookmarkListItemData : BookmarkData
    {
        public BookmarkListItemData(string name,
            string commentary,
            BookmarkTypeShared type,
            PlanetId planetId,
            int id) : base(name,
            commentary,
            type,
            planetId,
            id)
        {
            // Reassigns the fields already passed to the base constructor and adds coordinates
            // split from planetId.
            Id = id;
            Name = name;
            Commentary = commentary;
            Type = type;
            CoordX = planetId.X;
            CoordY = planetId.Y;
            PlanetID = planetId;
        }

        public BookmarkListItemData(BookmarkSlot slot) : base(slot)
        {
            var entity = GameClient.Instance.User.Galaxy.GetEntity(slot.PlanetId);
            if (entity != null)
            {
                if (entity is ClientGalaxyPlanet item)
                {
                    // A corporation tag is prefixed in brackets. A null user name replaces the
                    // whole name with the localized empty-planet text, so the tag is dropped as
                    // well.
                    string generatedUserName = string.Empty;
                    if (!string.IsNullOrEmpty(item.CorporationTag))
                    {
                        generatedUserName =
                            generatedUserName + "[" + item.CorporationTag + "] ";
                    }

                    if (item.UserName != null)
                    {
                        generatedUserName = generatedUserName + item.UserName;
                    }
                    else
                    {
                        generatedUserName = NLocaleSystem.GetString("bookmarks_empty_planet");
                    }

                    if (item.MccLevel != 0)
                    {
                        userLevel = item.MccLevel;
                    }
                    else { userLevel = 0; }

                    // A null AvatarUrl leaves userAvatar unchanged.
                    if (item.AvatarUrl != null)
                    {
                        userAvatar = item.AvatarUrl;
                    }
                    // Name is overwritten only when the entity is a planet; otherwise it keeps the
                    // value set by the base constructor.
                    Name = generatedUserName;
                }
            }
            Commentary = slot.Comment;
            Type = slot.TypeShared;
            CoordX = slot.PlanetId.X;
            CoordY = slot.PlanetId.Y;
            PlanetID = slot.PlanetId;
            Slot = slot;
        }
    }
}
