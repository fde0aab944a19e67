/*
 * Defines a sealed MVVM screen driven by WarpComplexScreenParams whose only own member reports
 * ScreenType.Twc as its screen type.
 */
#region Using Directives

using JetBrains.Annotations;
using QUATELOR.Navigation;
using QUATELOR.Screens;
#endregion

namespace UI.NScreens.NWarpComplexScreen
{
    public sealed class ScreenWarpComplex :
        QUATELORScreenMVVM<WarpComplexScreenParams>,
        IFunctionOwner,
        IScreenRouteOwner
    {
        #region Properties

        public override ScreenType ScreenType
        {
            get { return ScreenType.Twc; }
        }
        #endregion
    }
}
