/*
 * Holds what a reports list is opened with: its mode, the category model it shows and an optional
 * scroll position, all fixed once set in the constructor.
 */
using QUATELOR.Common.BaseMVVM;
using UI.NScreens.NMessengerScreen.Model;

namespace UI.NScreens
{
	public class ReportsListParams : ViewParamsBase
	{
		/// <summary>
		/// A null scroll position is allowed.
		/// </summary>
		public ReportsListParams(ReportsListMode mode, ReportsScreenCategoryModel model, ScrollPosition scrollPosition = null)
		{
			Mode = mode;
			Model = model;
			ScrollPosition = scrollPosition;
		}

		public ReportsListMode Mode { get; }
		public ReportsScreenCategoryModel Model { get; }
		public ScrollPosition ScrollPosition { get; }
	}
}
