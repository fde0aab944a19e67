/*
 * Calls GameClient's InitGalaxy once in Enter and marks the task succeeded synchronously; Execute
 * is left to the base class.
 */
using Client;
using Client.Base;
using Core;
using Core.SceneLoader.TaskManager;
using SA.Shared.Logic.Transferable;

namespace Login.Tasks
{
	public class LoginTaskInitUserGalaxy : BaseTaskWithResult
	{
		#region Core implementation

		public override void Enter()
		{
			base.Enter();
			GameClient.Instance.InitGalaxy();
			Result = TaskExecuteResultType.Succeded;
		}

		#endregion
	}
}
