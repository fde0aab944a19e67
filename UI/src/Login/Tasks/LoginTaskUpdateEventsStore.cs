/*
 * Asks the client's events store to refresh its events and reports success as soon as that call
 * returns.
 */
using Client.Base;
using Core.SceneLoader.TaskManager;

namespace Login.Tasks
{
	public class LoginTaskUpdateEventsStore : BaseConnectTaskWithResult
	{
		public override void Enter()
		{
			base.Enter();

			GameClientController gcc = GameClient.Instance;
			gcc.EventsStore.RefreshEvents();
			Result = TaskExecuteResultType.Succeded;
		}
	}
}
