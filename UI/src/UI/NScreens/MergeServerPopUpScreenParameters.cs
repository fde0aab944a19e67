/*
 * Screen parameters whose comparison always answers I_AM_EQUAL, so any two instances count as
 * equal.
 */
using QUATELOR.Screens;

namespace UI.NScreens
{
    public class MergeServerPopUpScreenParameters : AbstractScreenParameters
    {
        protected override ScreenParametersCompareResult CompareWithImpl(AbstractScreenParameters screenParameters)
        {
            return ScreenParametersCompareResult.I_AM_EQUAL;
            
        }
    }
}
