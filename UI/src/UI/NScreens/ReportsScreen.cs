using QUATELOR.Navigation;
using QUATELOR.Screens;

namespace UI.NScreens
{
    /// <summary>
    /// The reports list screen (ScreenType.Reports); its view is <see cref="ReportsScreenView"/>.
    /// </summary>
    public class ReportsScreen : QUATELORScreenMVVM<ReportsScreenParameters>, IFunctionOwner, IScreenRouteOwner
    {
        public override ScreenType ScreenType => ScreenType.Reports;
    }
}
