/*
 * Builds a new Config from MainApplication's ApplicationSettings, installs it as the shared
 * instance and reports success. The lists are copied, so later changes to the settings' lists do
 * not reach the config.
 */
using System.Collections.Generic;
using Core;
using Core.SceneLoader.TaskManager;
using SA.Configuration;
using SA.Network;

namespace SA.Initialization.Tasks
{
    /// <summary>
    /// Fills Config.Instance (resource loader type, CDN and manifest URLs, bundle download threads
    /// and retry times) from the application settings.
    /// </summary>
    public class InitConfigTask : BaseTaskWithResult
    {
        public override void Enter()
        {
            base.Enter();

            var settings = MainApplication.Instance.ApplicationSettings;
            // A missing or empty thread-count list falls back to a single entry of 1, so the
            // config always has at least one value. Retry times may stay empty.
            var config = new Config
            {
                ResourceLoaderType = settings.ResourceLoaderType,
                BundleThreadsCount = settings.BundleThreadsCount != null && settings.BundleThreadsCount.Count > 0
                    ? new List<int>(settings.BundleThreadsCount)
                    : new List<int> { 1 },
                BundleAttemptsTime = settings.BundleAttemptsTime != null
                    ? new List<float>(settings.BundleAttemptsTime)
                    : new List<float>()
            };
            config.SetUrl(UrlType.Cdn, settings.CdnUrl);
            config.SetUrl(UrlType.Manifest, settings.ManifestUrl);
            config.SetUrl(UrlType.AssetsManifest, settings.AssetsManifestUrl);
            // The config is published only after its URLs are set.
            Config.SetInstance(config);

            // The task always reports success once it gets this far.
            Result = TaskExecuteResultType.Succeded;
        }
    }
}
