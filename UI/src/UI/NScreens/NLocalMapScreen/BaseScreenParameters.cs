/*
 * Screen parameters that set header and background visibility when constructed. The parameterless
 * constructor shows the header and leaves the background at its base default. Any comparison
 * reports equality.
 */
using QUATELOR.Screens;

namespace UI.NScreens.NLocalMapScreen
{
    public class BaseScreenParameters : AbstractScreenParameters
    {
        public BaseScreenParameters(bool showHeader, bool showBackground)
        {
            HeaderParameters.Show = showHeader;
            BackgroundParameters.Show = showBackground;
        }

        public BaseScreenParameters()
        {
            HeaderParameters.Show = true;
        }

        protected override ScreenParametersCompareResult CompareWithImpl(AbstractScreenParameters screenParameters)
        {
            return ScreenParametersCompareResult.I_AM_EQUAL;
        }
    }
}
