/*
 * Declares the screen shown for the recommended corporations screen type, typed to take
 * RecommendedCorporationScreenParams; its only member is the screen type override.
 */
using QUATELOR.Navigation;
using QUATELOR.Screens;
using QUATELOR.Widgets.Deprecated.NTabs;
using UI.NScreens;

public class RecommendedCorporationScreen : QUATELORScreenMVVM<RecommendedCorporationScreenParams>, IFunctionOwner,
    IScreenRouteOwner
{
    public override ScreenType ScreenType
    {
        get
        {
            return ScreenType.RecommendedCorporations;
        }
    }
}
