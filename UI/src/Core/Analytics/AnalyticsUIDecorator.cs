/*
 * Tracks which screen, popup and tab the player is on and reports each change to MainAnalytics.
 * LogScreen throttles calls, clears the tab and sends sub-windows to LogPopup. LogTab records the
 * tab, and the input decorator later reads it through CurrentTab together with
 * CurrentScreenOrPopup.
 */
using Core.ErrorHandling;
using QUATELOR;
using QUATELOR.Deprecated;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Screens;

namespace Core.Analytics
{
	public class AnalyticsUIDecorator
	{
		private MainAnalytics _analytics;
		private float _lastTimeScreenLogged;

		public AnalyticsUIDecorator( MainAnalytics analytics )
		{
			_analytics = analytics;
		}

		public void LogScreen( QUATELORScreen screen, ScreenType type, AbstractScreenParameters parameters )
		{
			// A screen change less than 0.35 s after the last logged one is dropped, and this
			// includes re-logs from LogPopupClosed.
			if( UnityEngine.Time.time - _lastTimeScreenLogged < 0.35f )
				return;

			_lastTimeScreenLogged = UnityEngine.Time.time;
			// The tab is cleared before the PromoAction check, so a promo screen still resets the
			// tab even though it is not logged.
			CurrentTab = string.Empty;

			if( type == ScreenType.PromoAction )
				return;
			
			if( parameters != null && parameters.IsSubWindow )
				LogPopup( screen.GetType().Name );
			else
				_analytics.LogScreen( screen.GetType().Name );
		}

		public void LogPopupClosed()
		{
			var lastScreen = QUATELORSystem.Instance.CurrentScreen;
			if( lastScreen != null )
			{
				LogScreen( lastScreen, lastScreen.ScreenType, lastScreen.ShowParameters);
			}
		}

		public void LogPopup( string name )
		{
			CurrentTab = string.Empty;
			_analytics.LogPopup(name);
		}

		public void LogTab( string tab )
		{
			CurrentTab = tab;
			_analytics.LogScreenTab( CurrentScreenOrPopup, tab);
		}

		public string CurrentScreenOrPopup
		{
			get
			{
				// An open dialog type takes precedence over the current screen. The result is null
				// when there is no screen system or no current screen.
				if (QUATELORDialog.CurrentType.HasValue)
				{
					return QUATELORDialog.CurrentType.Value.ToString();
				}
				var screenSystem = QUATELORSystem.Instance;
				return screenSystem != null && screenSystem.CurrentScreen != null ? screenSystem.CurrentScreen.GetType().Name : null;
			}
		}
		public string CurrentTab { get; private set; }
	}
}
