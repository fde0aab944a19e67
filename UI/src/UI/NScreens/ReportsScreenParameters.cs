using QUATELOR.Screens;

namespace UI.NScreens
{
    /// <summary>
    /// Opens the reports list on one of its tabs (players by default).
    /// </summary>
    public class ReportsScreenParameters : AbstractScreenParameters
    {
        public ReportsScreenParameters(ReportsListMode mode = ReportsListMode.Players)
        {
            Mode = mode;
        }

        public ReportsListMode Mode { get; set; }

        /// <summary>
        /// One reports screen is like another: the tab is only where it opens.
        /// </summary>
        protected override ScreenParametersCompareResult CompareWithImpl(AbstractScreenParameters screenParameters)
        {
            return ScreenParametersCompareResult.I_AM_EQUAL;
        }
    }
}
