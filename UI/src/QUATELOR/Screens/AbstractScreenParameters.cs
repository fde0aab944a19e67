/*
 * Holds the parameters passed to a screen's Show: history and show-type flags, header and
 * background widget settings, and a window or subwindow class. CompareWith handles a null argument
 * and a type mismatch itself, and passes same-type comparison to each subclass's CompareWithImpl.
 */
using QUATELOR.Common.BaseMVVM;
using UI.NStandalones;
using UI.NStandalones.Header;

namespace QUATELOR.Screens
{
	public abstract class AbstractScreenParameters : ViewParamsBase
	{
		public enum ScreenClass
		{
			Window,
			Subwindow
		}

		//if true - we push screen to history
		public bool PushToHistory = true;
		public QUATELORScreen.ShowType ShowType = QUATELORScreen.ShowType.Open;
		public bool IgnoreUILimitationsOnScreenOpening;
		public ScreenType PreviousScreen;

		public bool IsWindow { get { return Class == ScreenClass.Window; } }
		public bool IsSubWindow { get { return Class == ScreenClass.Subwindow; } }
		/// <summary>
		/// Subclasses override this, and IsWindow and IsSubWindow both read it.
		/// </summary>
		public virtual ScreenClass Class => ScreenClass.Window;

		public HeaderStandaloneWidgetParams HeaderParameters = new HeaderStandaloneWidgetParams(false, true, HeaderStandaloneWidget.BackBtnState.Icon, HeaderStandaloneWidget.ResourcePanelState.Normal, HeaderStandaloneWidget.HomeButtonState.Normal);
		public StandaloneWidgetParams BackgroundParameters = new StandaloneWidgetParams(true);

		public ScreenParametersCompareResult CompareWith(AbstractScreenParameters screenParameters)
		{
			// A null argument counts as less detailed than this instance.
			if (screenParameters == null) return ScreenParametersCompareResult.I_AM_MORE_DETAILED;
			if (screenParameters.GetType() != GetType()) return ScreenParametersCompareResult.I_HAVE_OTHER_TYPE;
			return CompareWithImpl(screenParameters);
		}
		protected abstract ScreenParametersCompareResult CompareWithImpl(AbstractScreenParameters screenParameters);
	}
}
