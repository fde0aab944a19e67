/*
 * Parameters that mark a screen as a subwindow. Comparing with another instance of the same type
 * reports I_AM_SUBWINDOW, whatever its fields hold.
 */
using QUATELOR.Navigation;
using UI.NStandalones;
using UI.NStandalones.Header;

namespace QUATELOR.Screens
{
	public class SubwindowScreenParameters : AbstractScreenParameters
	{

		public override ScreenClass Class => ScreenClass.Subwindow;

		protected override ScreenParametersCompareResult CompareWithImpl(AbstractScreenParameters screenParameters)
		{
			return ScreenParametersCompareResult.I_AM_SUBWINDOW;
		}
	}
}
