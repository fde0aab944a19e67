/*
 * Tells the report screen which report to show and whether it is a prediction, and turns off the
 * header resource panel for that screen. Screen comparison looks only at the report and the
 * prediction flag.
 */
using QUATELOR.Screens;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using UI.NStandalones;

namespace UI.NScreens.NReportScreen
{
	public class NReportScreenParameters : AbstractScreenParameters
	{
		public int Index;
		public Report CurrentReport;

		public bool IsPrediction;

		public NReportScreenParameters(int reportIndex, Report reportToShow = null, bool isPrediction = false)
		{
			HeaderParameters.resPanelState = HeaderStandaloneWidget.ResourcePanelState.None;
			Index = reportIndex;
			CurrentReport = reportToShow;
			IsPrediction = isPrediction;
		}

		protected override ScreenParametersCompareResult CompareWithImpl(AbstractScreenParameters screenParameters)
		{
			// The cast throws InvalidCastException if parameters of another type are passed in.
			var parameters = (NReportScreenParameters)screenParameters;
			// Index is not compared, so two parameter sets that differ only in Index count as
			// equal.
			var sameReport = parameters.CurrentReport == CurrentReport;
			var samePrediction = parameters.IsPrediction == IsPrediction;
			var result = sameReport && samePrediction
				? ScreenParametersCompareResult.I_AM_EQUAL
				: ScreenParametersCompareResult.I_AM_TOTALLY_DIFFERENT;
			return result;
		}
	}
}
