/*
 * Sends a funnel event for the given step, then logs a "Login" timing with the interval given at
 * construction. The timing is labelled with the step name and with whether the application state
 * reports a reload. The task succeeds immediately.
 */
using Core;
using Core.Statistics;
using Core.SceneLoader.TaskManager;
using SA.Shared.Logic.Modules.UserLogic.Stat;


namespace Login.Tasks
{
	public class LoginTaskSendStatistics : BaseTaskWithResult
	{
		private readonly FunnelDataType _funnelDataType;
		private long _interval;

		public LoginTaskSendStatistics(FunnelDataType funnelDataType, long interval)
		{
			_funnelDataType = funnelDataType;
			_interval = interval;
		}

		public override void Enter()
		{
			base.Enter();
			StatisticsHelper.SendFunnel(_funnelDataType);
			bool isReload = MainApplication.Instance.State.HasReload();
			MainApplication.Instance.Analytics
				.LogTiming("Login", _interval, _funnelDataType.ToString(), isReload ? "Reload" : "FirstLoad");

			Result = TaskExecuteResultType.Succeded;
		}
	}
}
