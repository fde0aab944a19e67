/*
 * Parameters for a reports list row. They are built from either a Report or separator text; in the
 * separator case Report is null, IsSeparator is true and ItemId falls back to -100.
 */
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Storable.Reports;

namespace UI.NScreens
{
	public class ReportsListItemParams : ViewParamsBase
	{
		private const int SeparatorItemId = -100;

		public ReportsListItemParams(Report report)
		{
			Report = report;
		}

		public ReportsListItemParams(string separatorText)
		{
			SeparatorText = separatorText;
			IsSeparator = true;
		}

		public Report Report { get; }

		public int ItemId => Report?.Id ?? SeparatorItemId;

		public string SeparatorText { get; }
		public bool IsSeparator { get; }
	}
}
