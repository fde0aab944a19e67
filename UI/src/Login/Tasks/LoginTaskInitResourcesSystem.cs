/*
 * Initializes the main resources system in Enter and marks the task succeeded at once.
 */
using Core;
using Core.SceneLoader.TaskManager;

namespace Login.Tasks
{
	public class LoginTaskInitResourcesSystem : BaseTaskWithResult
	{
		#region Core implementation

		public override void Enter()
		{
			base.Enter();
			MainApplication.Instance.MainResources.Init();
			Result = TaskExecuteResultType.Succeded;
		}

		#endregion
	}
}
