/*
 * Builds the list of local downloadable params files that LoginTaskDownloadParams later sends to
 * the server and updates. For each downloadable manifest entry, it records the embedded version,
 * or -1 when none is read, and prefers a cached copy whose version differs from that. An
 * application setting decides how the enumerator runs: one step per Execute on the main thread, or
 * fully inside DoTaskJob. A task failure clears the whole params cache.
 */
using Client.Base;
using Client.ParamsLoader;
using Core;
using Core.SceneLoader.TaskManager;
using SA.ParamsManager;
using SA.Shared.Logic.Transferable.Params;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Login.Tasks
{
	public class LoginTaskLoadSavedParams : BaseBackgroundTaskWithResult
	{
		IEnumerator _loadSavedParams;

		public override void Enter()
		{
			_loadSavedParams = LoadSavedParams();
			base.Enter();
		}

		public override TaskExecuteResult Execute()
		{
			if (MainApplication.Instance.ApplicationSettings.RestrictedToActualizeParamsInMainThread)
			{
				return _loadSavedParams.MoveNext() ? TaskExecuteResultType.Running : base.Execute();
			}

			return base.Execute();
		}

		protected override void DoTaskJob()
		{
			base.DoTaskJob();
			if (!MainApplication.Instance.ApplicationSettings.RestrictedToActualizeParamsInMainThread)
			{
				while (_loadSavedParams.MoveNext())
				{
				}
			}
		}

		IEnumerator LoadSavedParams()
		{
			var localDownloadableFiles = new List<LocalParamFileInfo>();
			var downloadableFiles = MainApplication.Instance.ParamsLoader.Manifest.ParamsFiles.Where(x => x.Downloadable);
			foreach (var paramsInfo in downloadableFiles)
			{

				var loader = MainApplication.Instance.ParamsLoader.GetLoader(paramsInfo);
				BaseParamsLoader.VersionLoadResult embeddedVersionResult;
				// The embedded version is read only in main-thread mode. Otherwise every file is
				// treated as not embedded, with timestamp -1.
				if (MainApplication.Instance.ApplicationSettings.RestrictedToActualizeParamsInMainThread && loader.HasFile(paramsInfo))
				{
					embeddedVersionResult = loader.LoadVersion(paramsInfo);
				}
				else
				{
					uLogger.Log($"The file {paramsInfo.ClassID} is not embedded");
					embeddedVersionResult = new BaseParamsLoader.VersionLoadResult() { Timestamp = -1, Success = true };
				}

				string cacheContents;
				// A non-null result means the cache holds a version other than the embedded one.
				// Its timestamp, tier and contents are then used; otherwise the contents stay
				// empty.
				var cacheFileInfo = MainApplication.Instance.ParamsLoader.CacheAccessor.TryGetDifferentVersion(paramsInfo.ClassID, embeddedVersionResult.Timestamp, out cacheContents);
				var useCached = cacheFileInfo != null;

				var info = new LocalParamFileInfo()
				{
					ParamFileInfo = new ParamsTransferInfo()
					{
						ClassId = paramsInfo.ClassID,
						Timestamp = useCached ? cacheFileInfo.Timestamp : embeddedVersionResult.Timestamp,
						Tier = useCached ? cacheFileInfo.Tier : embeddedVersionResult.Tier,
					},
					
					CachedContents = useCached ? cacheContents : string.Empty,
				};
				
				localDownloadableFiles.Add(info);
				yield return 0;
			}

			// LocalFiles is assigned once, after the loop, so it is never given a partial list.
			MainApplication.Instance.ParamsLoader.LocalFiles = localDownloadableFiles;
			Result = TaskExecuteResultType.Succeded;
		}

		protected override void TaskFailed()
		{
			base.TaskFailed();
			MainApplication.Instance.ParamsLoader.CacheAccessor.ClearCache();
		}
	}
}
