using System;
using System.Collections.Generic;
using ConnectionManager.Persistent.Common;
using SA.Resources;
using UnityEngine;

namespace GameSettings
{
    /// <summary>
    /// The client's build settings: servers, timeouts, SDK keys and switches. Deserialize reads
    /// them from the JSON text asset Resources/EmbeddedSettings/ApplicationSettings; a member that
    /// the file leaves out keeps the default given here.
    /// </summary>
    [Serializable]
    public class ApplicationSettings
    {
        /// <summary>
        /// The Resources path of the settings text asset.
        /// </summary>
        public const string SettingsPath = "EmbeddedSettings/ApplicationSettings";

        /// <summary>
        /// Raised whenever a build changes what the player keeps on disk; a change wipes the
        /// persistent data and the asset cache on the next start (StartSceneManager.CheckVersion).
        /// </summary>
        public const int UnityCodeVersion = 1;

        public enum ServerType
        {
            Game,
            Master,
            MessengerFrontend,
            Social,
            ClanServer
        }

        [Serializable]
        public class ServerDescription
        {
            public string Name;
            public ServerType Type;
            public string Scheme = "http";
            public string Host;
            public string Port;
            /// <summary>
            /// The file path on the server; only the status server has one.
            /// </summary>
            public string File;
        }

        [Serializable]
        public class GitCodeVersion
        {
            public string BuildTime;
            public string GitBranch;
            public string GitShortCommit;
            public string GitCommit;
        }

        [Serializable]
        public class SocialNetworksConfig
        {
            public bool DebugMode;
            public bool UseFacebookInEditor;
            public string FacebookAppId;
            public bool GpgsEnabled;
            public bool GameCenterEnabled;
        }

        [Serializable]
        public class HelpShiftConfig
        {
            public bool Enabled;
            public string ApiKey;
            public string AppDomain;
            public string AppId;
        }

        public static bool IsEditor
        {
            get { return Application.isEditor; }
        }

        #region Servers

        /// <summary>
        /// The game server used when MainApplication.TargetServer is "Prod".
        /// </summary>
        public ServerDescription ReleaseServer;

        /// <summary>
        /// Other game servers, picked by Name when TargetServer names one of them.
        /// </summary>
        public List<ServerDescription> PreReleaseServers = new List<ServerDescription>();

        /// <summary>
        /// Further endpoints that InitNetworkTask registers by their Type: the messenger frontend
        /// (required by the game client) and, if sign-in goes through one, the master server.
        /// </summary>
        public List<ServerDescription> Servers = new List<ServerDescription>();

        /// <summary>
        /// The maintenance status file: fetching it with success means the servers are down.
        /// </summary>
        public ServerDescription ReleaseStatusServer;

        public ServerDescription ReleaseLogServer;

        #endregion

        #region Resources and HTTP

        public ResourceLoaderType ResourceLoaderType = ResourceLoaderType.Local;
        public string CdnUrl;
        public string ManifestUrl;
        public string AssetsManifestUrl;
        public List<int> BundleThreadsCount = new List<int> { 4 };
        public List<float> BundleAttemptsTime = new List<float> { 1f, 3f, 5f };

        /// <summary>
        /// Delays in seconds before each retry of an HTTP request; their count is the number of
        /// retries.
        /// </summary>
        public List<float> HttpRetryDelays = new List<float> { 1f, 3f, 5f };

        #endregion

        #region Versions and identity

        public string SharedLogicVersion = SA.Common.Versioning.Constants.DevSharedLogicVersion;
        public GitCodeVersion CodeVersion;

        /// <summary>
        /// When set, replaces the device identifier sent to the master server.
        /// </summary>
        public string DeviceId;

        #endregion

        #region Network and task timeouts

        public TimeoutsConfig TimeoutsConfig = new TimeoutsConfig();
        public int ReconnectAttemptsInGame = 3;
        public int ConnectAttemptsOnLogin = 3;
        public float CommonTaskTimeout = 60f;
        public float ConnectTasksTimeoutS = 30f;
        public int TimelineConfirmationTimeoutS = 10;

        #endregion

        #region Behaviour switches

        public bool RestrictedToActualizeParamsInMainThread;
        public bool LoadPreloaderScene;
        public bool InvokeCleanupTasksOnScenesSwitch;
        public bool InvokeCleanupTasksOnGameModesSwitch;
        public bool CauseReloadOnRemoteCommandError = true;
        public bool CauseReloadOnLocalCommandError = true;
        public bool FilterIncomingMessages = true;
        public bool FilterOutgoingMessages = true;

        /// <summary>
        /// Names of MainVersioning.Functionality values that this build does not offer.
        /// </summary>
        public List<string> UnavailableFunctionalities = new List<string>();

        /// <summary>
        /// The store page that the update dialog opens.
        /// </summary>
        public string StoreUrl;

        #endregion

        #region SDKs and statistics

        public string GACode;
        public bool GoogleAnalyticsEnabled;
        public string AppsFlyerKey;
        public string StatProject;

        /// <summary>
        /// Where the statistics events are posted (MainStatistics).
        /// </summary>
        public string StatUrl = "http://stat.example/event";
        public HelpShiftConfig HelpShift = new HelpShiftConfig();
        public SocialNetworksConfig SocialNetworks = new SocialNetworksConfig();

        #endregion

        /// <summary>
        /// Reads the settings text asset; throws if the build lacks it.
        /// </summary>
        public static ApplicationSettings Deserialize()
        {
            var asset = UnityEngine.Resources.Load<TextAsset>(SettingsPath);
            if (asset == null)
            {
                throw new Exception("Application settings not found at Resources/" + SettingsPath);
            }

            var settings = SettingsLoader.DeserializeJson<ApplicationSettings>(asset.text);
            if (settings == null)
            {
                throw new Exception("Application settings at Resources/" + SettingsPath + " are empty");
            }

            return settings;
        }
    }
}
