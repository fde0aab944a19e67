/*
 * Bootstraps the whole client when the start scene wakes. Awake clears caches on a code-version
 * change and sets up logging, serialization and shared providers. It then creates MainApplication,
 * loads localization and settings, hands over the scene's components, picks a quality level,
 * initializes subsystems and marks core objects to survive scene loads. Finally it calls
 * ContinueStartGame, which switches to the login scene and finishes audio, purchase and remote-log
 * setup. Most steps read MainApplication.Instance, so MainApplication.Create must stay ahead of
 * them. Start later destroys root objects with a given name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Client.SharedProviders;
using Core;
using Core.Analytics;
using Core.Audio;
using Core.ErrorHandling;
using Core.Hardware;
using Core.Network;
using Core.Resources.Atlases;
using Core.Resources.Dynamic;
using Core.SceneLoader;
using Core.Storage;
using Core.Utilities;
using Core.Utilities.Other;
using DG.Tweening;
using DotNetty.Transport.Channels;
using GameSettings;
using MessagePack;
using MessagePack.Formatters;
using MessagePack.Resolvers;
using Newtonsoft.Json.Serialization;
using MelveLia.UnityLogClient;
using QUATELOR;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using QUATELOR.Notifications;
using QUATELOR.Popups;
using QUATELOR.Screens;
using SA.Common.Logs;
using SA.Common.SharedProviders;
using SA.Common.SharedProviders.Reporter;
using SA.Common.Versioning;
using SA.Initialization.Tasks;
using SA.Resources;
using SA.Shared;
using SA.Shared.Logic.Storable.Corporations;
using UI.NDialogs.DialogError;
using UnityEngine;
using Type = System.Type;

namespace Start
{
	public class StartSceneManager : BaseSceneManager
	{

		

		#region Fields

		/// <summary>
		/// Serialized references wired in the scene. Awake copies them into MainApplication, and
		/// InitPersistentObjects keeps most of their game objects alive across scene loads.
		/// </summary>
		[SerializeField] protected AutoQuality AutoQuality;
		[SerializeField] protected eageramoeba.DeviceRating.DeviceRating DeviceRating;
		[SerializeField] protected GoogleAnalyticsV4 GoogleAnalytics;
		[SerializeField] protected ConnectionManager.Rest.HttpManager HttpManager;
		[SerializeField] protected AppsFlyerTrackerCallbacks AppsFlyerTrackerCallbacks;
		[SerializeField] private GameObject _uiCommon;
		[SerializeField] private UICamera _uiCamera;
		[SerializeField] private GameObject _audioSystem;
		[SerializeField] private QUATELORDialog _dialogManager;
		[SerializeField] private UIPopupSystem _uiPopupSystem;
		[SerializeField] private UINotificationSystem _uiNotificationSystem;
		[SerializeField] private Shortcuts _shortcuts;
		[SerializeField] private AtlasProvider _atlasProvider;
		[SerializeField] private NetworkOnlineChecker _onlineChecker;

		/// <summary>
		/// Filled by InitPersistentObjects, then each entry is passed to DontDestroyOnLoad in
		/// Awake.
		/// </summary>
		private readonly List<GameObject> _persistentObjects = new List<GameObject>();

		#endregion

		public override IEnumerator Init()
		{
			// Yields nothing, because all setup happens in Awake.
			yield break;
		}

		protected void Awake()
		{
			// Runs first so that a persistent data folder and asset cache from another code
			// version are wiped before anything reads them.
			CheckVersion();

			MainScenesListener.Init();

			SharedActionsReporter.Instance.Init(new ClientActionsReporter());

			uLogCommonSettings logSettings = new uLogCommonSettings(4);
			uLogger.Init(logSettings);
			
			ErrorHandler.Init();
			
			try
			{
				// Registers the MessagePack resolvers, in the listed order, as the default. A
				// failure here or in the shared protocol init is only logged, and startup
				// continues.
				CompositeResolver.RegisterAndSetAsDefault(
					GeneratedResolver.Instance,
					BuiltinResolver.Instance,
					AttributeFormatterResolver.Instance,
					PrimitiveObjectResolver.Instance
				);
				SA.Shared.SharedProtocol.Init();
			}
			catch (System.Exception e)
			{
				Debug.LogError("Cant initialize MessagePack " + e.Message);
			}

			// Add execution setting for serialization.
			ClientSerializationBinder.Resolver = (assemblyName, typeName) =>
			{
				// Maps the assembly name from serialized type info to a loaded assembly.
				// Assembly-CSharp maps to this client assembly. mscorlib maps to the core library
				// only when the type name contains CorporationFlag, the nullable's underlying
				// type. Everything else falls back to the assembly that declares User.
				switch (assemblyName)
				{
					case "Assembly-CSharp":
						return typeof(StartSceneManager).Assembly;
					case "mscorlib":
						Type t = typeof(System.Nullable<CorporationFlag>);
						if (typeName.Contains(Nullable.GetUnderlyingType(t).Name))
							return t.Assembly;
						break;
				}
				// Some objects are only declared in Shared project, so that fallback will work.
				return typeof(SA.Shared.Logic.Modules.UserLogic.User).Assembly;
			};
			// From here on, default JsonConvert calls use the client binder, which resolves types
			// through the resolver above.
			Newtonsoft.Json.JsonConvert.DefaultSettings = () => new Newtonsoft.Json.JsonSerializerSettings { SerializationBinder = new ClientSerializationBinder() };

			SharedLogs.Instance.Init(new ClientSharedLog());
			SharedTime.Instance.Init(new ClientSharedTime());
			SharedJson.SetConverter(new ClientSharedJson());
			SharedBinary.SetConverter(new ClientSharedBinary());
			SharedDiagnostics.IWatchFactory watchFactory = new SharedDiagnostics.DummyWatchFactory();
			SharedDiagnostics.Instance.Init(new ClientDiagnosticsOutput(), watchFactory);

			// Must precede every MainApplication.Instance access below.
			MainApplication.Create(this);

			// The localization file is read directly from resources and parsed with the shared
			// JSON converter, which must already be set above. This readies NLocaleSystem for the
			// string lookups that later dialogs use.
			TextAsset textAsset = MainResources.GetResourceDirectStatic<TextAsset>(NLocaleSystem.GetSystemLocalizationFilePath());
			NStringsCollection stringsCollection = SharedJson.Deserialize<NStringsCollection>(textAsset.text);
			NLocaleSystem.Init(stringsCollection);

			MainApplication.Instance.ApplicationSettings = ApplicationSettings.Deserialize();
			
			ApplicationSettings settings = MainApplication.Instance.ApplicationSettings;

			// Fills in missing code-version fields so that the log setup in ContinueStartGame has
			// values. An empty build time becomes the current UTC time plus three hours. Empty
			// branch and commit fields get editor or na, depending on whether this runs in the
			// editor.
			if (settings.CodeVersion == null)
			{
				settings.CodeVersion = new ApplicationSettings.GitCodeVersion();
			}

			if (String.IsNullOrEmpty(settings.CodeVersion.BuildTime))
			{
				settings.CodeVersion.BuildTime = DateTime.UtcNow.AddHours(3).ToString(CultureInfo.InvariantCulture);
			}

			if (String.IsNullOrEmpty(settings.CodeVersion.GitBranch))
			{
				settings.CodeVersion.GitBranch = Application.isEditor ? "" : "na";
			}

			if (String.IsNullOrEmpty(settings.CodeVersion.GitShortCommit))
			{
				settings.CodeVersion.GitShortCommit = Application.isEditor ? "editor" : "na";
			}

			if (String.IsNullOrEmpty(settings.CodeVersion.GitCommit))
			{
				settings.CodeVersion.GitCommit = Application.isEditor ? "editor" : "na";
			}


			MainApplication.Instance.ParamsLoader.Init();

			// Hands the scene's serialized components to MainApplication, so later systems reach
			// them through MainApplication.Instance.
			MainApplication.Instance.UIRoot = _uiCommon.GetComponent<UIRoot>();
			MainApplication.Instance.UICamera = _uiCamera;
			MainApplication.Instance.DialogManager = _dialogManager;
			MainApplication.Instance.UIPopupSystem = _uiPopupSystem;
			MainApplication.Instance.NotificationSystem = _uiNotificationSystem;
			MainApplication.Instance.OnlineChecker = _onlineChecker;
			MainApplication.Instance.Shortcuts = _shortcuts;
			MainApplication.Instance.AudioSystem = _audioSystem.GetComponent<AudioSystem>();
			MainApplication.Instance.DeviceRating = DeviceRating;
			MainApplication.Instance.HttpManager = HttpManager;
			MainApplication.Instance.Analytics = new MainAnalytics(GoogleAnalytics);
			MainApplication.Instance.AppsFlyerWrapper = new AppsFlyerWrapper(AppsFlyerTrackerCallbacks);
			MainApplication.Instance.AutoQuality = AutoQuality;

			// The device score is detected before the quality choice below.
			DeviceRating.DetectScore();

			
			// Battery saving forces quality level 0; otherwise AutoQuality chooses the level.
			if (MainApplication.Instance.Preferences.BatterySaving)
			{
				QualitySettings.SetQualityLevel(0);
			}
			else
			{
				AutoQuality.runAll();
			}


			MainApplication.Instance.Performance.Init();
			MainApplication.Instance.MainHardware.Init();
			MainApplication.Instance.MainStatistics.Init();
			MainApplication.Instance.MainHelpShift.Init();

			// this should be after statistics init
			MainApplication.Instance.MainStatisticsProviders.Init();
			MainApplication.Instance.MainSocialNetworks.Init();

			// Must run before ContinueStartGame, which uses the PreloaderManager that this call
			// creates.
			InitPersistentObjects();

			foreach (GameObject persistent in _persistentObjects)
			{
				DontDestroyOnLoad(persistent);
			}

			// Enables tween safe mode globally for all tweens created afterwards.
			DOTween.useSafeMode = true;

			MainApplication.Instance.NotificationSystem.Init();
			MainApplication.Instance.QUATELORSystem.Init(GetComponent<QUATELORSettings>());

			ContinueStartGame(settings);
		}

		private void ContinueStartGame(ApplicationSettings settings)
		{
			// Requests the switch to the login scene with empty parameters before the remaining
			// subsystems are initialized.
			MainApplication.Instance.PreloaderManager.SwitchScene(PreloaderManager.LoginSceneName,
				BaseSceneParameters.Empty);
			MainApplication.Instance.AudioSystem.Init();
			MainApplication.Instance.AtlasProvider = _atlasProvider;
			MainFog.Init();
			MainApplication.Instance.MainHelpShift.Login();
			MainApplication.Instance.ApplicationStarted();
			MainApplication.Instance.InAppSystem.Init();

			var serverId = GetServerIDLogger;
			var url = MainApplication.Instance.GetLogServerUrl();
			var commit = settings.CodeVersion.GitCommit;

			// Remote logging is set up last. It is tagged with the fixed server ID, the branch
			// prefixed by V:, and the commit that Awake filled in.
			LogManager.Init(serverId, "V:" + settings.CodeVersion.GitBranch, false, url, commit);
		}

		private void Start()
		{
			// Scans active game objects and destroys each root-level one that carries the given
			// name, logging every removal.
			GameObject[] _objects = GameObject.FindObjectsOfType<GameObject>();
			foreach (var obj in _objects)
			{
				if (obj.transform.parent == null && obj.name == "Firebase Services")
				{
					GameObject.Destroy(obj);
					Debug.LogWarning("Firebase Services destroyed");
				}
			}
			
		}


		private void InitPersistentObjects()
		{
			// UI common should go first because other objects could need it
			_persistentObjects.Add(_uiCommon);
			_persistentObjects.Add(_audioSystem);
			_persistentObjects.Add(_shortcuts.gameObject);
			_persistentObjects.Add(_atlasProvider.gameObject);
			_persistentObjects.Add(DeviceRating.gameObject);
			_persistentObjects.Add(HttpManager.gameObject);
			_persistentObjects.Add(GoogleAnalytics.gameObject);
			_persistentObjects.Add(AppsFlyerTrackerCallbacks.gameObject);


			// The PreloaderManager is created here and added last, so it also survives scene
			// loads.
			MainApplication.Instance.PreloaderManager = PreloaderManager.Create();
			_persistentObjects.Add(MainApplication.Instance.PreloaderManager.gameObject);
		}

		private string GetServerIDLogger
		{
			get
			{
				return "0101";
			}
		}
		private void  CheckVersion()
		{
			// A missing stored value reads as 0, so a first run whose UnityCodeVersion is not 0
			// also clears the data folder and cache.
			var newClientPlayerCodeVersion = PlayerPrefs.GetInt("ClientPlayerCodeVersion", 0);

			if (newClientPlayerCodeVersion != ApplicationSettings.UnityCodeVersion)
			{
				// Deletes the files in the persistent data folder and clears the asset cache, then
				// stores the current version so this happens once per version change.
				AppFilesAccessor.RemoveFilesInDirectory(Application.persistentDataPath);

				Caching.ClearCache();
				PlayerPrefs.SetInt("ClientPlayerCodeVersion", ApplicationSettings.UnityCodeVersion);

				Debug.LogWarning("===== Caching.ClearCache ===== ");
			}
		}
	}
}
