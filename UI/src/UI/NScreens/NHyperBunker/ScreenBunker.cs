/*
 * Declares the hyper bunker screen on the MVVM screen base with SParamsBunker parameters,
 * reporting ScreenType.HyperBunker to the screen system.
 */
using QUATELOR.Navigation;
using QUATELOR.Screens;
using UI.NScreens.NHyperBunker.ViewsParams;

namespace UI.NScreens.NHyperBunker
{
	public class ScreenBunker : QUATELORScreenMVVM<SParamsBunker>, IFunctionOwner, IScreenRouteOwner
	{
		#region QUATELORScreenMVVM overrides

		public override ScreenType ScreenType { get { return ScreenType.HyperBunker; } }

		#endregion
	}
}
