/*
 * Succeeds immediately in Enter without initializing anything.
 */
using Core.SceneLoader.TaskManager;

namespace Login.Tasks
{
	public class LoginTaskInitInApps : BaseTaskWithResult
	{
		public override void Enter()
		{
			base.Enter();
			Result = TaskExecuteResultType.Succeded;
		}
	}
}
