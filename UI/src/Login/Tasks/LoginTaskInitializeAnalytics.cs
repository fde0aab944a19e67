/*
 * Initializes analytics with the configured GA code and a client id. The client id is the stored
 * advertising id when there is one, else the device's unique identifier.
 */
using Core;
using Core.SceneLoader.TaskManager;
using UnityEngine;

namespace Login.Tasks
{
	public class LoginTaskInitializeAnalytics : BaseTaskWithResult
	{
		#region Core implementation

		public override void Enter()
		{
			var id = MainApplication.Instance.SystemInfoProvider.AdsId;
			if (string.IsNullOrEmpty(id))
			{
				id = SystemInfo.deviceUniqueIdentifier;
			}
			
			MainApplication.Instance.Analytics.Init(MainApplication.Instance.ApplicationSettings.GACode, id);
			Result = TaskExecuteResultType.Succeded;
		}

		#endregion
	}
}
