/*
 * Wraps AppsFlyer calls behind an init flag. InitAppsFlyer sets the key and app ID from the
 * application settings and marks the wrapper ready, and each send method does nothing until that
 * has happened.
 */
using System.Collections.Generic;
using Core.ErrorHandling;

namespace Core.Analytics
{
	public class AppsFlyerWrapper
	{
		private bool _inited;

		public readonly AppsFlyerTrackerCallbacks Tracker;

		public AppsFlyerWrapper( AppsFlyerTrackerCallbacks tracker )
		{
			Tracker = tracker;
		}

		public void InitAppsFlyer()
		{
			var settings = MainApplication.Instance.ApplicationSettings;
			AppsFlyer.setAppsFlyerKey(settings.AppsFlyerKey);

			AppsFlyer.setAppID(UnityEngine.Application.identifier);
			AppsFlyer.setAppID(UnityEngine.Application.identifier);
			_inited = true;
			uLogger.LogInfo("AppsFlyerInited");
		}


		public void SendPurchaseEvent(string revenue, string currencyCode)
		{
			if(!_inited)
			{
				return;
			}

			Dictionary<string, string> details = new Dictionary<string, string>();
			
			details.Add("af_currency", currencyCode);
			details.Add("af_revenue", revenue);
			// Each purchase is reported as a quantity of one, and revenue is passed on exactly as
			// the caller's string.
			details.Add ("af_quantity", "1");

			AppsFlyer.trackRichEvent ("af_purchase", details);
		}

		public void SendPayCountEvent(int payCount)
		{
			if(!_inited)
			{
				return;
			}

			// Counts are bucketed: 7 becomes 5 and 12 becomes 10, while counts up to 5 pass
			// unchanged, giving event names such as pay_count_5.
			if (payCount >10)
			{
				payCount = 10;
			}else if (payCount >5)
			{
				payCount = 5;
			}

			AppsFlyer.trackRichEvent (string.Format("pay_count_{0}",payCount), new Dictionary<string, string> { { "pay_count", payCount.ToString() } });
		}

		public bool GetConvertionData()
		{
			if(!_inited)
			{
				return false;
			}

			AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks");
			// True only means the request was issued after init, not that conversion data has
			// arrived.
			return true;
		}

		public void LoggedInUser( int userId )
		{
			if(!_inited)
			{
				return;
			}

			AppsFlyer.setCustomerUserID(userId.ToString());
		}
	}
}
