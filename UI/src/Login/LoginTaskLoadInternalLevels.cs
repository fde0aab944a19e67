/*
 * Loads internal levels through the application's loader in Enter. It then advances the loader's
 * ManualUpdate enumerator one step per Execute call and reports Async until the enumerator is
 * exhausted.
 */
using Core;
using Core.SceneLoader.TaskManager;
using System.Collections;

namespace Login
{
	public class LoginTaskLoadInternalLevels : BaseTask
	{
		IEnumerator _request;

		#region Core implementation

		public override void Enter()
		{
			base.Enter();
			MainApplication.Instance.InternalLevelsLoader.Load();
			_request = MainApplication.Instance.InternalLevelsLoader.ManualUpdate();
		}

		public override TaskExecuteResult Execute()
		{
			return _request.MoveNext() ? TaskExecuteResultType.Async : TaskExecuteResultType.Succeded;
		}

		#endregion
	}
}
