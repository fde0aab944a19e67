/*
 * Declares a local bookmark kind enum and the poolable data contract for one bookmark list row,
 * with its name, commentary, coordinates, planet, id and user details.
 */
using QUATELOR.Common.Pools;
using SA.Shared.Logic.Modules.UserLogic.Bookmarks;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace UI.NWidgets.V2.WidgetBookmarkListItemData
{
	public enum BookmarkType
	{
		Enemy,
		Friend,
		Farm,
		Other
	}

	public interface IBookmarkListItemData : IDataPoolable
	{
		string Name { get; }
		string Commentary { get; }

		/// <summary>
		/// Uses BookmarkTypeShared, not the BookmarkType enum declared above.
		/// </summary>
		BookmarkTypeShared Type { get; }
		int CoordX { get; }
		int CoordY { get; }
		PlanetId PlanetID { get; }
		int Id { get; }
		string userAvatar { get; }
		int userLevel { get; }
	}
}
