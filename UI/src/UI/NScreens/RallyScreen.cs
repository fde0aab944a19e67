/*
 * Declares the rally screen, which takes rally screen parameters and reports Rally as its screen
 * type.
 */
using QUATELOR.Navigation;
using QUATELOR.Screens;

namespace UI.NScreens
{
    public class RallyScreen : QUATELORScreenMVVM<RallyScreenParameters>, IFunctionOwner, IScreenRouteOwner
    {
        public override ScreenType ScreenType
        {
            get
            {
                return ScreenType.Rally;
            }
        }
    }
}
