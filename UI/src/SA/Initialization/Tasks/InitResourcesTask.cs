/*
 * Background initialization step that waits for the manifest task, then builds the configured
 * bundle provider by reflection and wraps it in a ResourceStorage. It also resets the download
 * cache when the bundle collection hash changes. Execute returns Async while the manifest task has
 * neither succeeded nor failed, so the task runner is expected to call it again.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Core.SceneLoader.TaskManager;
using MelveLia.UnityLogClient;
using SA.Configuration;
using SA.Network;
using SA.Network.WebRequestBridge;
using SA.Resources;
using UnityEngine;

namespace SA.Initialization.Tasks
{
  public class InitResourcesTask : BaseBackgroundTaskWithResult
  {
    public ResourceStorage ResourceStorage { get; private set; }

    private readonly LoadManifestTask _manifest;

    private readonly Dictionary<ResourceLoaderType, Type>
      _resLoaderTypes = new Dictionary<ResourceLoaderType, Type>
      {
        {ResourceLoaderType.Cdn, typeof(SA.Resources.CDN.BundleProvider)},
        {ResourceLoaderType.Remote, typeof(SA.Resources.Remote.BundleProvider)},
      };

    public InitResourcesTask(LoadManifestTask manifest)
    {
      _manifest = manifest;
    }

    public override void Enter()
    {
      base.Enter();
    }

    public override TaskExecuteResult Execute()
    {
      if (_manifest.result == TaskExecuteResultType.Succeded)
      {
        // Takes the first constructor of the provider type chosen by Config; a ResourceLoaderType
        // missing from the map makes the dictionary indexer throw KeyNotFoundException.
        var constructor =
          _resLoaderTypes[Config.Instance.ResourceLoaderType].GetConstructors()[0];

        // Arguments are filled by position only as far as the constructor declares them: CDN url,
        // manifest, thread count, attempts time. For example, a two-parameter constructor gets
        // only the url and the manifest.
        var parameters = new object[constructor.GetParameters().Length];
        if (parameters.Length > 0)
        {
          parameters[0] = Config.Instance.GetUrl(UrlType.Cdn);
        }

        if (parameters.Length > 1)
        {
          parameters[1] = _manifest.Manifest;
        }

        if (parameters.Length > 2)
        {
          parameters[2] = Config.Instance.BundleThreadsCount;
        }

        if (parameters.Length > 3)
        {
          parameters[3] = Config.Instance.BundleAttemptsTime;
        }

        var bundleLoader = constructor.Invoke(parameters) as BundleProvider;

        try
        {
          ResourceStorage = new ResourceStorage(bundleLoader);
        }
        catch(Exception e)
        {
          Debug.LogError("Cant create resource storage. " + e.Message);
          LogManager.SendCustomLogMessage("ERROR", "Cant create resource storage", e.Message);
          Result = TaskExecuteResultType.Failed;
          return TaskExecuteResultType.Failed;
        }

        var collectionHash = ResourceStorage.GetCollectionHash();
        // The hash is compared and stored in its string form; when it differs from the stored one,
        // the download map and the web request cache are cleared before the new hash is recorded.
        if (PlayerPrefs.GetString("BundleManifestHash", string.Empty) != $"{collectionHash}")
        {
          Debug.LogWarning("New bundle cache");
          PlayerPrefs.DeleteKey("DownloadMap");
          WebRequestFactory.CacheProvider.ClearCache();

          PlayerPrefs.SetString("BundleManifestHash", $"{collectionHash}");
        }

        // Subscribes through ResourceStorage.Instance rather than the local property; each bundle
        // failure is logged locally and sent to the remote log with its error code.
        ResourceStorage.Instance.BundleLoadError += bundle =>
        {
          Debug.LogError("Bundle loading error : " + bundle.Name + ". " + (LoaderErrorCode)bundle.ErrorCode);
          LogManager.SendCustomLogMessage("ERROR", "BundleLoadError", bundle.Name + ". " + (LoaderErrorCode)bundle.ErrorCode);
        };
        Debug.Log("Main systems initialized " + Config.Instance.ResourceLoaderType);
        Result = TaskExecuteResultType.Succeded;
      }
      else if (_manifest.result == TaskExecuteResultType.Failed)
      {
        Result = TaskExecuteResultType.Succeded;
      }
      else
        Result = TaskExecuteResultType.Async;

      return Result;
    }

    static Action<Bundle> bdl;
  }
}
