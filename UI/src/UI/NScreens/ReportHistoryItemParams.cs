/*
 * Report list row parameters that also record whether the report is the current one.
 */
using SA.Shared.Logic.Storable.Reports;

namespace UI.NScreens
{
	public class ReportHistoryItemParams : ReportsListItemParams
	{
		public ReportHistoryItemParams(Report report, bool isCurrentReport) : base(report)
		{
			IsCurrentReport = isCurrentReport;
		}

		public bool IsCurrentReport { get; }
	}
}
