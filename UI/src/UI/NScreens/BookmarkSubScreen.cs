/*
 * Registers the bookmarks sub-screen under the Bookmarks screen type, using subwindow parameters.
 */
using QUATELOR.Screens;

namespace UI.NScreens
{
    public class BookmarkSubScreen : QUATELORSubScreenMVVM<SubwindowScreenParameters>
    {
        public override QUATELOR.Screens.ScreenType ScreenType => QUATELOR.Screens.ScreenType.Bookmarks;
    }
}
