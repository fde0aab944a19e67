/*
 * Loads and initializes every manifest params file marked not downloadable, using the loader
 * chosen for that file, and logs the version that was loaded.
 */
using Core;
using Core.SceneLoader.TaskManager;
using System.Linq;

namespace Login.Tasks
{
	public class LoginTaskLoadEmbeddedParams : BaseTaskWithResult
	{
		#region Core implementation

		public override void Enter()
		{
			base.Enter();
			foreach (var paramsFile in MainApplication.Instance.ParamsLoader.Manifest.ParamsFiles.Where(x => !x.Downloadable))
			{
				var versionLoad = MainApplication.Instance.ParamsLoader.GetLoader(paramsFile).LoadAndInit(paramsFile);
				uLogger.Log($"Loaded params file {paramsFile.ClassID} from Resources with version {versionLoad.Timestamp} which is not downloadable.");
			}

			Result = TaskExecuteResultType.Succeded;
		}

		#endregion
	}
}
