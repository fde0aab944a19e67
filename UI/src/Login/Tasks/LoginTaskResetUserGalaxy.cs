/*
 * Clears the user's galaxy state and the map quad tree before login continues, skipping whichever
 * of them is null. Any exception is logged silently and the task still reports success, so a
 * failed reset does not stop the login chain.
 */
using Core.ErrorHandling;
using Core.SceneLoader.TaskManager;

namespace Login.Tasks
{
	public class LoginTaskResetUserGalaxy : BaseTaskWithResult
	{
		public override void Enter()
		{
			base.Enter();
			try
			{
				if (GameClient.Instance != null)
				{
					if (GameClient.Instance.UserGalaxy != null)
					{
						GameClient.Instance.UserGalaxy.Reset();
					}

					if (GameClient.Instance.Map != null)
					{
						GameClient.Instance.Map.QuadTree.Reset();
					}
				}
			}
			catch (System.Exception e)
			{
				GameError.Silent(GameErrorType.ErrInit, "User Galaxy Rest Error", e.ToString());
			}

			Result = TaskExecuteResultType.Succeded;
		}
	}
}
