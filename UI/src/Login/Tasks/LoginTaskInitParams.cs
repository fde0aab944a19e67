using Core;
using Core.SceneLoader.TaskManager;

namespace Login.Tasks
{
	/// <summary>
	/// Task which client processes all params and can use them
	/// </summary>
	public class LoginTaskInitParams : BaseTaskWithResult
	{
		#region Core implementation

		public override void Enter()
		{
			base.Enter();
			// Formula parameters are built from the parameter files loaded by earlier tasks.
			SA.Shared.Logic.Parameters.FormulaParams.Instance.Init();
			Result = TaskExecuteResultType.Succeded;
		}

		#endregion
	}
}
