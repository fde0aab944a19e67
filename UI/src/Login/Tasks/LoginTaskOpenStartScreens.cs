/*
 * Gets the start-screens enumerator for the device's performance level in Enter. Execute steps it
 * once per call and reports Async while it continues; a null enumerator means immediate success.
 */
using Core;
using static Core.Hardware.MainPerformance;
using Core.SceneLoader.TaskManager;
using System.Collections;

namespace Login.Tasks
{
	public class LoginTaskOpenStartScreens : BaseTask
	{
		IEnumerator _enumerator;

		#region Core implementation

		public override void Enter()
		{
			base.Enter();
			var mainApp = MainApplication.Instance;
			var devicePerformance = mainApp.Performance.DevicePerformance;
			_enumerator = MainApplication.Instance.QUATELORSystem.LoadStartScreens(devicePerformance);
		}

		public override TaskExecuteResult Execute()
		{
			if (_enumerator == null)
			{
				return TaskExecuteResultType.Succeded;
			}

			return _enumerator.MoveNext() ? TaskExecuteResultType.Async : TaskExecuteResultType.Succeded;
		}

		#endregion
	}
}
