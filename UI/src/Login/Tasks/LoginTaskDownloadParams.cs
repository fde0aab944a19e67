/*
 * Brings the downloadable params files up to the server's versions during login. If the params
 * loader already reports valid params, Enter succeeds at once. Otherwise it subscribes to the
 * files-downloaded event and sends the server the infos of the local files. When files arrive,
 * ApplyDownloadedParams is created as an enumerator. Depending on an application setting, it is
 * either stepped once per Execute on the main thread or drained on a thread-pool worker. The
 * enumerator itself sets Result to Failed or Succeded, and base.Execute reports it.
 */
using Client;
using Client.ParamsLoader;
using Client.Utilities.EventArgs;
using Core;
using Core.ErrorHandling;
using Core.SceneLoader.TaskManager;
using SA.Shared.Logic.Transferable.Params;
using System.Collections;
using System.Linq;
using System.Threading;

namespace Login.Tasks
{
	/// <summary>
	/// Downloading params pack from server and applying them
	/// </summary>
	public class LoginTaskDownloadParams : BaseConnectTaskWithResult
	{
		IEnumerator _downloadEnumerator;
		/// <summary>
		/// Set only in main-thread mode; until then Execute defers entirely to base.Execute.
		/// </summary>
		bool _canStartMainThreadProcessing;

		public override void Enter()
		{
			base.Enter();
			if (MainApplication.Instance.ParamsLoader.ParamsValid)
			{
				Result = TaskExecuteResultType.Succeded;
				return;
			}
			GameClient.Instance.OnDownloadedFiles += OnDownloadedFiles;
			GameClient.Instance.ParamsReady(MainApplication.Instance.ParamsLoader.LocalFiles.Select(x => x.ParamFileInfo).ToArray());
		}

		public override TaskExecuteResult Execute()
		{
			if (_canStartMainThreadProcessing)
			{
				return _downloadEnumerator.MoveNext() ? TaskExecuteResultType.Running : base.Execute();
			}
			return base.Execute();
		}

		public override void Exit()
		{
			base.Exit();
			// Unsubscribing stops later download events from reaching this task after it has
			// exited.
			GameClient.Instance.OnDownloadedFiles -= OnDownloadedFiles;
		}

		void OnDownloadedFiles(FilesDownloadedEventArgs args)
		{
			Process(args);
		}

		void Process(FilesDownloadedEventArgs args)
		{
			_downloadEnumerator = ApplyDownloadedParams(args);
			if (MainApplication.Instance.ApplicationSettings.RestrictedToActualizeParamsInMainThread)
			{
				_canStartMainThreadProcessing = true;
			}
			else
			{
				ThreadPool.QueueUserWorkItem(obj =>
				{
					while (_downloadEnumerator.MoveNext())
					{
					}
				});
			}
		}

		IEnumerator ApplyDownloadedParams(FilesDownloadedEventArgs args)
		{
			foreach (var file in args.Files)
			{
				var fileTemp = file;
				// Each downloaded file must match a local entry by ClassId. An unmatched file
				// reports a reloadable login error and fails the task, and the files after it are
				// not applied.
				var localFile = MainApplication.Instance.ParamsLoader.LocalFiles.FirstOrDefault(x => x.ParamFileInfo.ClassId == fileTemp.ClassId);
				if (localFile == null)
				{
					ErrorHandler.Process(new ReloadableException(GameErrorType.LoginErr, "Params Error", "Error processing params file from server"));
					Result = TaskExecuteResultType.Failed;
					yield break;
				}

				uLogger.Log($"Updating the file {file.ClassId} from version {localFile.ParamFileInfo.Timestamp} to version {file.Timestamp} from server.");
				// An existing cached copy is deleted before the new contents are stored.
				if (!string.IsNullOrEmpty(localFile.CachedContents))
				{
					uLogger.Log($"Deleting the previous file {file.ClassId} with version {localFile.ParamFileInfo.Timestamp}");
					MainApplication.Instance.ParamsLoader.CacheAccessor.DeleteInvalidCache(localFile.ParamFileInfo.ClassId);
					yield return null;
				}

				// The contents are decompressed, converted to a string, kept on the local entry
				// and saved to the cache under the downloaded file's info.
				localFile.CachedContents = SA.Common.IO.FileUtils.ConvertBytesToString(SA.Common.IO.FileUtils.UncompressCLZF2(file.CompressedContents));
				MainApplication.Instance.ParamsLoader.CacheAccessor.SaveToCache(file, localFile.CachedContents);
				yield return null;
			}

			Result = TaskExecuteResultType.Succeded;
		}
	}
}
