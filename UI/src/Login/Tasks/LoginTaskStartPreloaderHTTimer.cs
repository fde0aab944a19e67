/*
 * Starts the shared timer registered under the name given at construction and succeeds
 * immediately.
 */
using Core.SceneLoader.TaskManager;
using SA.Common.SharedProviders;

namespace Login.Tasks
{
	public class LoginTaskStartPreloaderHTTimer : BaseTaskWithResult
	{
		private readonly string _timerName;

		public LoginTaskStartPreloaderHTTimer(string timerName)
		{
			_timerName = timerName;
		}

		public override void Enter()
		{
			base.Enter();
			SharedTimers.Instance.StartTimer(_timerName);
			Result = TaskExecuteResultType.Succeded;
		}
	}
}
