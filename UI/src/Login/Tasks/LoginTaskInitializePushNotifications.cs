/*
 * Makes sure a push notification token is stored in SystemInfoProvider. A token that is already
 * present succeeds at once. Otherwise a token is requested, and Execute reports Running until the
 * callback delivers one.
 */
using Core;
using Core.SceneLoader.TaskManager;

namespace Login.Tasks
{
	public class LoginTaskInitializePushNotifications : BaseTaskWithResult
	{
		bool _tokenReceived;
		string _token;

		bool HasToken
		{
			get { return !string.IsNullOrEmpty(MainApplication.Instance.SystemInfoProvider.NotificationToken); }
		}

		public override void Enter()
		{
			if (!HasToken)
			{
				UnityEngine.Debug.LogWarning("[PUSH NOTIFICATIONS] We have no Token try get it");
                PushNotification.Instance.GetRegistrationToken(OnTokenReceivedHandler);
			}
			else
			{
				UnityEngine.Debug.LogWarning(string.Format("[PUSH NOTIFICATIONS] We already have Token {0}", MainApplication.Instance.SystemInfoProvider.NotificationToken));
				_tokenReceived = true;
				Result = TaskExecuteResultType.Succeded;
			}
		}

		public override TaskExecuteResult Execute()
		{
			return _tokenReceived ? TaskExecuteResultType.Succeded : TaskExecuteResultType.Running;
		}

		void OnTokenReceivedHandler(string token)
		{
			_token = token;
			// Only a non-empty token ends the wait. An empty one is still stored but leaves the
			// task Running.
			_tokenReceived = !string.IsNullOrEmpty(_token);
			MainApplication.Instance.SystemInfoProvider.NotificationToken = _token;

			UnityEngine.Debug.LogWarning(string.Format("[PUSH NOTIFICATIONS] Received token:{0}", _token));
		}
	}
}
