/*
 * Tries to complete any pending in-app purchase and reports success as soon as that call returns.
 */
using Core;
using Core.SceneLoader.TaskManager;

namespace Login.Tasks
{
	public class LoginTaskValidatePendingPurchases : BaseConnectTaskWithResult
	{
		public override void Enter()
		{
			base.Enter();
			MainApplication.Instance.InAppSystem.TryCompletePendingPurchase();
			Result = TaskExecuteResultType.Succeded;
		}
	}
}
