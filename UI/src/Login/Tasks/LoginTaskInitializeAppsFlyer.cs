/*
 * Initializes AppsFlyer and waits for attribution conversion data before login continues. Enter
 * subscribes to the tracker's success and failure events and requests the data. Execute reports
 * Running until either handler clears _conversionDataAwaiting. On success, the campaign and media
 * source are pulled from the raw data text and stored in SystemInfoProvider and as Firebase user
 * properties. On failure, only a warning is sent. Both handlers unsubscribe.
 */
using Core;
using Core.Analytics;
using MelveLia.UnityLogClient;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Login.Tasks
{
	public class LoginTaskInitializeAppsFlyer : Core.SceneLoader.TaskManager.BaseTaskWithResult
	{
		bool _conversionDataAwaiting;

		AppsFlyerWrapper _appsFlyer;

		AppsFlyerTrackerCallbacks _tracker;

		#region Core implementation

		public override void Enter()
		{
			// Set before subscribing and requesting, so a handler that fires during
			// GetConvertionData can still clear it.
			_conversionDataAwaiting = true;
			_appsFlyer = MainApplication.Instance.AppsFlyerWrapper;
			_tracker = _appsFlyer.Tracker;
			SubscribeTrackerAndGetData();
			base.Enter();
		}

		public override Core.SceneLoader.TaskManager.TaskExecuteResult Execute()
		{
			if (_conversionDataAwaiting)
			{
				return Core.SceneLoader.TaskManager.TaskExecuteResultType.Running;
			}

			return Core.SceneLoader.TaskManager.TaskExecuteResultType.Succeded;
		}

		#endregion

		void SubscribeTrackerAndGetData()
		{
			_appsFlyer.InitAppsFlyer();
			_tracker.ConvertionDataReceived += ConvertionDataReceived;
			_tracker.ConvertionDataReceiveFailed += ConvertionDataReceiveFailed;

			_appsFlyer.GetConvertionData();
		}

		void UnsubscribeTracker()
		{
			_tracker.ConvertionDataReceived -= ConvertionDataReceived;
			_tracker.ConvertionDataReceiveFailed -= ConvertionDataReceiveFailed;
		}

		#region Handlers

		void ConvertionDataReceiveFailed(string error)
		{
			LogManager.SendAdsOfferWall("AppsFlyer", "Warning: " + error);
			UnsubscribeTracker();
			_conversionDataAwaiting = false;
		}

		void ConvertionDataReceived(string data)
		{
			// Defaults used when the data lacks a key: the campaign falls back to organic and the
			// media source to empty.
			var campaign = "organic";
			var mediaSource = string.Empty;

			LogManager.SendAdsOfferWall("AppsFlyer", data);

			// The non-greedy group takes the text up to the next quote, so "campaign":"spring"
			// yields spring.
			var match = Regex.Match(data, "\"campaign\":\"(.*?)\"");
			if (match.Groups.Count > 1 && match.Groups[1].Success)
			{
				campaign = match.Groups[1].Value;
			}
			MainApplication.Instance.SystemInfoProvider.Partner = campaign;
			match = Regex.Match(data, "\"media_source\":\"(.*?)\"");
			if (match.Groups.Count > 1 && match.Groups[1].Success)
			{
				mediaSource = match.Groups[1].Value;
			}
			MainApplication.Instance.SystemInfoProvider.MediaSource = mediaSource;
			MainApplication.Instance.SystemInfoProvider.AppsFlyerId = AppsFlyer.getAppsFlyerId();

			Firebase.Analytics.FirebaseAnalytics.SetUserProperty("attribution_source", mediaSource);
			Firebase.Analytics.FirebaseAnalytics.SetUserProperty("attribution_campaign", campaign);

			UnsubscribeTracker();
			_conversionDataAwaiting = false;
		}

		#endregion
	}
}
