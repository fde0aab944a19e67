/*
 * Pairs a screen type with the parameters it was shown with, forming one history entry.
 */
namespace QUATELOR.Screens
{
	public struct QUATELORScreenHistoryItem
	{
		public ScreenType ScreenType;
		public AbstractScreenParameters Parameters;

		public QUATELORScreenHistoryItem(ScreenType screenType, AbstractScreenParameters parameters)
		{
			ScreenType = screenType;
			Parameters = parameters;
		}
	}
}
