/*
 * Finishes login setup in one Enter call. It sends a one-time expected_loyal marketing event, then
 * initializes popups, the audio game state and the FPS settings.
 */
using Core;
using Core.SceneLoader.TaskManager;
using Firebase.Analytics;
using MelveLia.UnityLogClient;
using UnityEngine;

namespace Login.Tasks
{
	public class LoginTaskInitOtherSystems : BaseTaskWithResult
	{
		#region Core implementation

		public override void Enter()
		{
			base.Enter();

			// The PlayerPrefs key records that the event was sent, so the event fires only once
			// per device while ExpectedLoyalty equals 2.
			if (GameClient.Instance.User.ExpectedLoyalty == 2 && !PlayerPrefs.HasKey("MarketingExpectedLoyalty"))
			{
				FirebaseAnalytics.LogEvent("expected_loyal");
				AppsFlyer.trackEvent("expected_loyal", "1");
				PlayerPrefs.SetInt("MarketingExpectedLoyalty", 2);
				LogManager.SendAdsOfferWall("expected_loyal", GameClient.Instance.User.SumPlayedTime.ToString());
			}

			MainApplication.Instance.UIPopupSystem.Init();

			MainApplication.Instance.AudioSystem.GameStateInit();
			MainApplication.Instance.MainHardware.CheckFpsSettings();
			Result = TaskExecuteResultType.Succeded;
		}

		#endregion
	}
}
