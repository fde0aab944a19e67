/*
 * Verifies the session with the game server through GameClient and turns the reply into the task
 * result. Enter records the request time and starts ConnectAndVerify. The callback fails the login
 * on an error result; on a positive verification it passes start data to the parent and stores the
 * result; otherwise it shows the update dialog or a login error. After any reply that is not a
 * failure, it forwards the start data and request time to GameClient and records the connect time.
 */
using Core;
using Core.ErrorHandling;
using Core.SceneLoader.TaskManager;
using Client.Base;
using Firebase.Analytics;
using SA.Shared.Logic.Transferable;
using UnityEngine;
using SA.Common.SharedProviders.Reporter;
using SA.Common.SharedProviders;

namespace Login.Tasks
{
    public class LoginTaskConnectAndVerify : BaseConnectTaskWithResult
    {
        #region Variables

        /// <summary>
        /// UTC time when the request was sent; it is passed to OnStartData and then cleared.
        /// </summary>
        private System.DateTime? _requestSystemTime;

        #endregion

        #region Methods

        public override void Enter()
        {
            base.Enter();
            _requestSystemTime = System.DateTime.UtcNow;
            GameClient.Instance.SessionStateController.ConnectAndVerify(OnClientVerified);
        }

        private void OnClientVerified(SA.Shared.Logic.Commands.Results.DataResult<VerificationResult> result)
        {
            var data = result.Data;
            if (result.Failure)
            {
                LoginError(result.ErrorCode.ToString(), result.ToString());
                return;
            }
            else if (data.Result)
            {
                // The first_session_start event is sent only while the tutorial is not passed, and
                // only while its PlayerPrefs marker key is absent, so it goes out once.
                if (!result.Data.StartData.UserInfo.TutorialModule.PassedTutorial)
                {
                    if (!PlayerPrefs.HasKey("first_session_start"))
                    {
                        FirebaseAnalytics.LogEvent("first_session_start");
                        PlayerPrefs.SetInt("first_session_start", 1);
                    }
                }

                if (uLogger.CanSendLog(uLogLevel.Trace))
                {
                    uLogger.Log($"Verification successful. Message: {(string.IsNullOrEmpty(data.Message) ? "none" : data.Message)}", uLogLevel.Trace);
                }

                // StartSessionData goes to the parent composite for later tasks. ParamsValid is
                // the inverse of UpdateParams, and VerificationResult is what LoginTaskDownloadMap
                // reads.
                Parent.PushArgument("StartSessionData", data.StartData);
                MainApplication.Instance.ParamsLoader.ParamsValid = !data.UpdateParams;
                MainApplication.Instance.VerificationResult = data;
                Result = TaskExecuteResult.Succeded;
            }
            else
            {
                if (data.Message == "UPDATE_NEEDED")
                {
                    MainApplication.Instance.MainVersioning.ShowUpdateDialog();
                }
                else
                {
                    LoginError("Verification Failed", data.Message);
                }
            }

            // Reached after both accepted and rejected verifications, but not after a failed
            // result, which returns early.
            GameClient.Instance.OnStartData(_requestSystemTime, data.StartData);
            SharedActionsReporter.Instance.Get().ReportMajor(ReportedUserActionType.GameAuth);
            MainApplication.Instance.SystemInfoProvider.ConnectTime = SharedTime.Instance.Now;
            _requestSystemTime = null;
        }

        /// <summary>
        /// Wraps the error in a ReloadableException before handing it to ErrorHandler.
        /// </summary>
        private static void LoginError(string title, string message)
        {
            ErrorHandler.Process(new ReloadableException(GameErrorType.LoginErr, title, message));
        }
        #endregion
    }
}
