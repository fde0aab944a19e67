/*
 * Immutable data for one technology row: the name key, the optional summed boost, whether it beats
 * the opponent, and its position used for striping.
 */
using QUATELOR.Common.BaseMVVM;

namespace UI.NScreens
{
	public class ReportTechnologyItemParams : ViewParamsBase
	{
		public ReportTechnologyItemParams(string technologyKey, double? boost, bool isAdvantage, int index)
		{
			TechnologyKey = technologyKey;
			Boost = boost;
			IsAdvantage = isAdvantage;
			Index = index;
		}

		public string TechnologyKey { get; }
		public double? Boost { get; }
		public bool IsAdvantage { get; }
		public int Index { get; }
	}
}
