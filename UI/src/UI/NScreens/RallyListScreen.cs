/*
 * Names the RallyList screen, opened with RallyListScreenParams; it adds no behavior.
 */
using QUATELOR.Navigation;
using QUATELOR.Screens;

namespace UI.NScreens
{
    public class RallyListScreen : QUATELORScreenMVVM<RallyListScreenParams>, IFunctionOwner, IScreenRouteOwner
    {
        public override ScreenType ScreenType => ScreenType.RallyList;
    }
}
