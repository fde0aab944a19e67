/*
 * Base for tasks that talk to the master server. It supplies shared helpers rather than a task
 * flow of its own. PrepareSignInData builds the sign-in payload from device data and settings.
 * OnSuccess stores the user id, token, realm and the game and messenger addresses from the
 * registration response. OnError and OnServerPaused turn failures into task results, and an update
 * notice opens the update dialog instead.
 */
using Client.Helpers;
using Core;
using Core.ErrorHandling;
using Core.SceneLoader.TaskManager;
using SA.Common.SharedProviders.Reporter;
using SA.Common.Versioning;

namespace Login.Tasks
{
    public class LoginTaskBaseMaster : BaseConnectTaskWithResult
    {
        /// <summary>
        /// The "UPDATE_NEEDED" message shows the update dialog and leaves Result unchanged. Any
        /// other message is handled as maintenance and fails the task without a report.
        /// </summary>
        protected void OnServerPaused(string message)
        {
            if (message == "UPDATE_NEEDED")
            {
                MainApplication.Instance.MainVersioning.ShowUpdateDialog();
            }
            else
            {
                ErrorHandler.Process(new ServerMaintenanceException(ConnectionErrorType.ServerMaintenance));
                Result = new TaskExecuteResult(TaskExecuteResultType.Failed, message, TaskErrorReportType.NoReport);
            }
        }

        protected ClientToBackendData PrepareSignInData()
        {
            var app = MainApplication.Instance;

            // A configured device id overrides the provider's identifier before DeviceIdentifier
            // is read, so the payload carries the override.
            if (!string.IsNullOrEmpty(app.ApplicationSettings.DeviceId))
            {
                app.SystemInfoProvider.SetCustomDeviceIdentifier(app.ApplicationSettings.DeviceId);
            }
            var sendInfo = new ClientToBackendData(app.SystemInfoProvider.DeviceIdentifier);
            // A positive received user id is added first as a QuickGuest identity, and zero or
            // less adds none. Network identities are appended after it.
            if (app.ConnectionInfos.ReceivedUserId > 0)
            {
                sendInfo.Identities.Add(new SocialNetworkData
                {
                    Id = app.ConnectionInfos.ReceivedUserId.ToString(),
                    AuthType = AuthenticationType.QuickGuest
                });
            }
            sendInfo.Identities.AddRange(app.SystemInfoProvider.GetNetworkIdentities());
            sendInfo.Platform = app.SystemInfoProvider.GetPlatform();
            sendInfo.NotificationToken = app.SystemInfoProvider.NotificationToken;
            sendInfo.TargetRealm = GetTargetRealm();
            sendInfo.BundleId = UnityEngine.Application.identifier;
            sendInfo.AdsId = app.SystemInfoProvider.AdsId;
            sendInfo.AppVersion = app.ApplicationSettings.SharedLogicVersion;
            sendInfo.SharedLogicVersion = app.ApplicationSettings.SharedLogicVersion;
            sendInfo.DeviceName = UnityEngine.SystemInfo.deviceName;
            sendInfo.DeviceModel = UnityEngine.SystemInfo.deviceModel;

            return sendInfo;
        }

        protected void OnSuccess(RegistrationResponseData registrationData)
        {
            // Null data and a user id of 0 both go to OnError, so nothing is stored and the task
            // fails.
            if(registrationData == null)
            {
                OnError("Received null registration data");
                return;
            }
            var userId = registrationData.UserId;
            if(userId == 0)
            {
                OnError("Received invalid user id equals to 0");
                return;
            }
            uLogger.Log($"Playing on realm {registrationData.RealmId}");
            MainApplication.Instance.ConnectionInfos.SetMasterUserId(userId);
            MainApplication.Instance.ConnectionInfos.SetToken(registrationData.Token);
            MainApplication.Instance.ConnectionInfos.SetRealmId(registrationData.RealmId);
            MainApplication.Instance.ConnectionInfos.IsFirstRegistration = registrationData.IsFirstRegistration;

            // The game and messenger frontend addresses from the response replace any earlier
            // entries under those server types in ConnectionInfos.
            var gameServerAddress = registrationData.GameServerStatus.GameServerAddress;
            MainApplication.Instance.ConnectionInfos.Infos[GameSettings.ApplicationSettings.ServerType.Game] =
                new Core.Network.ConnectionSettings.ConnectionInfo(gameServerAddress.Host, gameServerAddress.Port, gameServerAddress.Schema);
            var clanServerAddress = registrationData.GameServerStatus.MessengerFrontendAddress;
            MainApplication.Instance.ConnectionInfos.Infos[GameSettings.ApplicationSettings.ServerType.MessengerFrontend] =
                new Core.Network.ConnectionSettings.ConnectionInfo(clanServerAddress.Host, clanServerAddress.Port, clanServerAddress.Schema);
            SharedActionsReporter.Instance.Get().ReportMajor(ReportedUserActionType.MasterAuth);
            Result = TaskExecuteResult.Succeded;
        }

        protected void OnError(string error)
        {
            // A recognised network error is reported as a connection failure and the failed result
            // is marked Report. An unrecognised one is logged silently as a master login error and
            // marked NoReport.
            var recognized = WwwHelper.TryRecognizeNetworkErrorMessage(error);
            if (!recognized)
            {
                var type = GameErrorType.MasterLogin;
                const string header = "MasterServerErr";

                GameError.Silent(type, header, error);
            }
            else
            {
                ConnectionFailedException.ReportError(ConnectionErrorType.Other, $"Master error: {error}");
            }
            Result = new TaskExecuteResult(TaskExecuteResultType.Failed, error, recognized ? TaskErrorReportType.Report : TaskErrorReportType.NoReport);
        }

        /// <summary>
        /// Always returns the constant "Any", which is sent as TargetRealm.
        /// </summary>
        protected string GetTargetRealm()
        {
            return "Any";
        }
    }
}
