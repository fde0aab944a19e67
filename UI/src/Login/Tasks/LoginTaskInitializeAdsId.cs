/*
 * Asks Unity for the advertising identifier and stores it when the callback arrives. Result is
 * already Succeded before the request is made.
 */
using Core;
using Core.SceneLoader.TaskManager;

namespace Login.Tasks
{
	public class LoginTaskInitializeAdsId : BaseTaskWithResult
	{
		#region Core implementation

		public override void Enter()
		{
			base.Enter();

			Result = TaskExecuteResultType.Succeded;
			if (!UnityEngine.Application.RequestAdvertisingIdentifierAsync(SetAdsId))
			{
				Result = new TaskExecuteResult(TaskExecuteResultType.Succeded);
			}
		}

		#endregion

		void SetAdsId(string advertisingid, bool trackingenabled, string errormsg)
		{
			// The id is stored only when the application instance exists; Result is set either
			// way.
			if (MainApplication.Instance != null)
			{
				MainApplication.Instance.SystemInfoProvider.AdsId = advertisingid;
			}
			Result = new TaskExecuteResult(TaskExecuteResultType.Succeded);
		}
	}
}
