/*
 * Gives this device a stable fake master user id. A nonzero integer stored in PlayerPrefs is
 * reused; otherwise an id is generated and stored. The id is then handed to ConnectionInfos.
 */
using Core;
using Core.SceneLoader.TaskManager;
using System;
using UnityEngine;

namespace Login.Tasks
{
	public class LoginTaskEmulateMasterServerId : BaseTaskWithResult
	{
		public override void Enter()
		{
			base.Enter();

			var id = 0;

			var storedId = PlayerPrefs.GetString("fake_master_id", string.Empty);
			if (!string.IsNullOrEmpty(storedId) && !int.TryParse(storedId, out id))
			{
				id = 0;
			}

			if (id == 0)
			{
				// Takes the seconds elapsed since tick zero, modulo int.MaxValue, so that the cast
				// to int fits.
				id = (int) (TimeSpan.FromTicks(DateTime.Now.Ticks).TotalSeconds % int.MaxValue);
				uLogger.Log("Generated Fake Id : " + id);
				PlayerPrefs.SetString("fake_master_id", id.ToString());
			}
			else
			{
				uLogger.Log("Loaded Fake Id : " + id);
			}

			MainApplication.Instance.ConnectionInfos.SetMasterUserId(id);

			Result = TaskExecuteResultType.Succeded;
		}
	}
}
