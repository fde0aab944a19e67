/*
 * Parameters carrying no data, so any two instances compare as equal.
 */
using QUATELOR.Screens;

namespace UI.NScreens
{
	public class RewardCenterScreenParameters : AbstractScreenParameters
	{
		protected override ScreenParametersCompareResult CompareWithImpl(AbstractScreenParameters screenParameters)
		{
			return ScreenParametersCompareResult.I_AM_EQUAL;
		}
	}
}
