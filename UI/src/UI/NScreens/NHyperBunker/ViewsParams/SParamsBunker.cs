/*
 * Screen parameters for the bunker screen whose comparison always reports equal, so any two
 * instances count as the same.
 */
using QUATELOR.Screens;
using QUATELOR.Common.Helpers;

namespace UI.NScreens.NHyperBunker.ViewsParams
{
    public class SParamsBunker : AbstractScreenParameters
    {
        protected override ScreenParametersCompareResult CompareWithImpl(AbstractScreenParameters screenParameters)
        {
            return ScreenParametersCompareResult.I_AM_EQUAL;
        }
    }
}
