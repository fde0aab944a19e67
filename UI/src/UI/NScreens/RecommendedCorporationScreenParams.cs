/*
 * Parameters for the recommended corporations screen: showReward is a plain flag, and any two
 * parameter objects compare as equal whatever its value.
 */
namespace UI.NScreens
{
    using QUATELOR.Screens;

    public class RecommendedCorporationScreenParams : AbstractScreenParameters
    {
        public bool showReward;

        protected override ScreenParametersCompareResult CompareWithImpl(AbstractScreenParameters screenParameters)
        {
            return ScreenParametersCompareResult.I_AM_EQUAL;
        }
    }
}
