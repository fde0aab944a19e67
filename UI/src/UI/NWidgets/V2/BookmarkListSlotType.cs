/*
 * Kinds of bookmark list slot: normal, empty or additional.
 */
using SA.Shared.Logic.Modules.UserLogic.Bookmarks;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace UI.NWidgets.V2
{
	public enum BookmarkListSlotType
	{
		normal,
		empty,
		additional
	}
}
