/*
 * Signs the client in to the master server. It looks up the Master connection entry, posts sign-in
 * data to the signin endpoint and routes the response. A missing connection entry fails the task
 * at once. A request error shows a localized timeout dialog that reloads on close. A response
 * reporting a paused game server goes to OnServerPaused with its technical message, and any other
 * non-null response goes to OnSuccess.
 */
using SA.Common.Versioning;
using Core.Network.ConnectionSettings;
using Core;
using Core.ErrorHandling;
using Core.Network;
using Core.SceneLoader.TaskManager;
using UI.NDialogs.DialogError;
using UnityEngine;

namespace Login.Tasks
{
	public class LoginTaskSignInToMasterServer : LoginTaskBaseMaster
	{
		private const string Url = "masterserver/signin";
		private readonly MainApplication _mainApp = MainApplication.Instance;

		public override void Enter()
		{
			base.Enter();
			SignIn();
		}

		private void SignIn()
		{
			ConnectionInfo connectionInfo;
			if (!_mainApp.ConnectionInfos.Infos.TryGetValue(GameSettings.ApplicationSettings.ServerType.Master,
				out connectionInfo))
			{
				Result = new TaskExecuteResult(TaskExecuteResultType.Failed, "No connection info");
				return;
			}

			var url = $"{connectionInfo.Scheme}://{connectionInfo.Host}:{connectionInfo.Port}/{Url}";
			// The request body comes from PrepareSignInData. OnComplete receives the typed
			// response and OnSignInError receives the failure message.
			_mainApp.HttpManager.Post<RegistrationResponseData, ClientToBackendData>(url, PrepareSignInData(), OnComplete,
				OnSignInError, 5);
		}

		private void OnSignInError(string message)
		{
			var titleKey = QUATELOR.Localization.NLocaleSystem.GetString("connection_timeout_title");
			var messageKey = QUATELOR.Localization.NLocaleSystem.GetString("connection_timeout_message");
			// If a lookup returns text containing "KEY", fixed English text is shown instead of
			// the raw lookup result.
			if (titleKey.Contains("KEY")) titleKey = "Internet connection problem.";
			if (messageKey.Contains("KEY")) messageKey = "Please check the connection and try again.";

			// This handler does not set Result; the dialog reloads when it is closed.
			MainApplication.Instance.DialogManager.Wrapper.ShowError(title: titleKey,
				text: messageKey, buttonText: QUATELOR.Localization.NLocaleSystem.GetString("login_screen_continue"),
				closeBehaviour: QUATELOR.Deprecated.Dialogs.QUATELORDialogWrapper.ErrorDialogBehaviour.ReloadOnClose);
		}

		private void OnComplete(RegistrationResponseData registrationResponseData)
		{
			// A null response ends the task as succeeded without calling OnSuccess.
			if (registrationResponseData == null)
			{
				Result = TaskExecuteResultType.Succeded;
			}
			else if (registrationResponseData.GameServerStatus.IsCurrentlyPaused)
			{
				var pause = registrationResponseData.GameServerStatus;
				OnServerPaused(pause.TechnicalMessage);
			}
			else
			{
				OnSuccess(registrationResponseData);
			}
		}


	}
}
