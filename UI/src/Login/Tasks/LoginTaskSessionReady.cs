/*
 * Asks the session state controller to mark the client user ready and waits for its callback. A
 * successful result ends the task. A failed result reports a no-internet connection error and does
 * not set Result here.
 */
using Client.Base;
using Core.ErrorHandling;
using Core.SceneLoader.TaskManager;
using SA.Shared.Logic.Commands.Results;

namespace Login.Tasks
{
	public class LoginTaskSessionReady : BaseConnectTaskWithResult
	{
		public override void Enter()
		{
			base.Enter();

			GameClient.Instance.SessionStateController.InvokeClientUserReady(false, OnSessionReady);
		}

		private void OnSessionReady(VoidResult result)
		{
			if (result.Success)
			{
				Result = TaskExecuteResultType.Succeded;
			}
			else
			{
				ConnectionFailedException.ReportError(ConnectionErrorType.NoInternet);
			}
		}
	}
}
