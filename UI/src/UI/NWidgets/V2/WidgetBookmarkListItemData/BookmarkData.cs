/*
 * Plain data for one bookmark, used by the add, edit and list screens and passed through the
 * edit-window event. Its three constructors fill it from explicit fields with coordinates, from a
 * stored slot, or from fields with an id but no coordinates.
 */
using System;
using Core.Utilities.Extensions;
using QUATELOR.Common.Pools;
using SA.Shared.Logic.Modules.UserLogic.Bookmarks;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.UserLogic;
using UnityEngine;

namespace UI.NWidgets.V2.WidgetBookmarkListItemData
{
    public class BookmarkData : IBookmarkListItemData, IDataPoolable
    {
        public BookmarkData(string name, string commentary, BookmarkTypeShared type, int coordX, int coordY, PlanetId planetId)
        {
            Name = name;
            Commentary = commentary;
            Type = type;
            CoordX = coordX;
            CoordY = coordY;
            PlanetID = planetId;
        }
        /// <summary>
        /// Keeps the slot itself and copies its fields, taking the coordinates from the slot's
        /// planet id.
        /// </summary>
        public BookmarkData(BookmarkSlot slot)
        {
            Slot = slot;
            Name = slot.UserName;
            Commentary = slot.Comment;
            Type = slot.TypeShared;
            CoordX = slot.PlanetId.X;
            CoordY = slot.PlanetId.Y;
            PlanetID = slot.PlanetId;
            Id = slot.Id;
        }
        /// <summary>
        /// CoordX and CoordY stay 0 and Slot stays null here, and the first constructor likewise
        /// leaves Id at 0.
        /// </summary>
        public BookmarkData(string name, string commentary, BookmarkTypeShared type, PlanetId planetId, int id)
        {
            Name = name;
            Commentary = commentary;
            Type = type;
            PlanetID = planetId;
            Id = id;
        }

        public BookmarkSlot Slot;
        public string Name { get; set; }
        public string Commentary { get; set; }
        public BookmarkTypeShared Type { get; set; }
        public int CoordX { get; set; }
        public int CoordY { get; set; }
        public PlanetId PlanetID { get; set; }
        public int Id { get; set; }
        public string userAvatar { get; set; }
        public int userLevel { get; set; }

        public void Deactivate()
        {

        }

    }
}
