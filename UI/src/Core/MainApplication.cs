/*
 * Builds one persistent Unity object that creates and holds the app-wide services and exposes them
 * through the static Instance. Create adds the component and keeps the object alive across scene
 * loads, and Awake constructs the plain services and attaches the behaviour-based ones to the same
 * GameObject. While running, FixedUpdate caches clock values that OnApplicationPause reads to
 * decide on a soft reload, and Update periodically unloads unused resources on low-memory or
 * battery-saving devices. OnApplicationQuit shuts the services down, and Reset clears shared state
 * and nulls Instance so Create can run again.
 */
using System;
using System.Collections;
using ConnectionManager.Rest;
using GameSettings;
using Client;
using Client.ParamsLoader;
using UnityEngine;
using Core;
using Core.Analytics;
using Core.ErrorHandling;
using Core.HelpShift;
using Core.Hardware;
using Core.Utilities;
using Core.Community;
using Core.Utilities.Other;
using Core.Purchasing;
using Core.Queue;
using Core.Resources.Atlases;
using Core.Resources.Dynamic;
using Core.Resources.LevelsLoader;
using Core.SceneLoader;
using Core.Statistics;
using Core.Storage;
using Core.Timers.Services;
using Core.Versioning;
using Game;
using Game.Common.Modes;
using Game.GlobalMode;
using Game.LocalMode;
using Game.NetworkLogic;
using DG.Tweening;
using PelteLix.UnityCore.CoroutineSystem;
using QUATELOR;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Notifications;
using QUATELOR.Popups;
using QUATELOR.Screens;
using SA.Common.SharedProviders;
using SA.Resources;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Statistics.Events;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Utilities;
using UI.NScreens;
using Core.Audio;
using Core.Network.ConnectionSettings;
using Core.Raycast;
using MelveLia.UnityLogClient;
using Client.Wrappers.Tutorial;
using Core.SocialNetworks;
using eageramoeba.DeviceRating;
using SA.Common;
using TdEnums = SA.Shared.Logic.Statistics.Events.TdEnums;

namespace Core
{
public class MainApplication : MonoBehaviour, ITimeProvider
{
	public static MainApplication Instance { get; private set; }

	public DebugProvider Debug { get; set; }

	public UIRoot UIRoot { get; set; }
	public UICamera UICamera { get; set; }
	public QUATELORDialog DialogManager { get; set; }
	public PreloaderManager PreloaderManager { get; set; }
	public PlayerPreferences Preferences { get; private set; }
	public InAppSystem InAppSystem;
	public QUATELORSystem QUATELORSystem { get; private set; }
	public ApplicationSettings ApplicationSettings { get; set; }
	public ClientConnectionInfos ConnectionInfos { get; private set; }
	public UIPopupSystem UIPopupSystem { get; set; }
	public UINotificationSystem NotificationSystem { get; set; }
	public NetworkOnlineChecker OnlineChecker { get; set; }
	public VerificationResult VerificationResult;
	public Shortcuts Shortcuts { get; set; }
	public AudioSystem AudioSystem { get; set; }
	public DeviceRating DeviceRating { get; set; }

	public MainAnalytics Analytics { get; set; }
	public MainHardware MainHardware { get; set; }
	public HttpManager HttpManager { get; set; }
	public MainBackKey BackKey { get; set; }
	public MainExitPoint ExitPoint { get; set; }
	public MainPerformance Performance { get; set; }
	public MainRaycast MainRaycast { get; set; }
	public MainStatistics MainStatistics { get; set; }
	public MainHelpShift MainHelpShift { get; set; }
	public MainVersioning MainVersioning { get; set; }
	public MainResources MainResources { get; set; }
	public MainStatisticsProvidersManager MainStatisticsProviders { get; set; }
	public CoroutineManager CoroutineManager { get; set; }

	public CommonObjectsPool Pool { get; private set; }
	public MainInternalLevelsLoader InternalLevelsLoader { get; set; }

	public ClientParamsLoader ParamsLoader { get; private set; }
	public ExtendedSystemInfo SystemInfoProvider { get; set; }
	public MainSocialNetworks MainSocialNetworks { get; set; }
	public MainQueue Queue { get; private set; }
	public EventQueue EQueue { get; private set; }

	public MainApplicationState State { get; set; }
	public BaseSceneManager Scene { get; set; }

	public AtlasProvider AtlasProvider { get; set; }
	public ICommunity Community;

	public FleetVisualController FleetVisualController { get; set; }

	public AvatarLoader AvatarLoader { get; private set; }
	public AutoQuality AutoQuality { get; set; }
	public RateUsSubScreenCall RateUsSubScreenCall { get; set; }
	public DateTime CachedServerTime { get; private set; }

	public EventTrigger UpdatePlanetEvent = new EventTrigger();
	public EventTrigger<StartSessionData> UpdateAfterReconnectEvent = new EventTrigger<StartSessionData>();
	public EventTrigger<QUATELORScreen, AbstractScreenParameters> QUATELORScreenOnShow = new EventTrigger<QUATELORScreen, AbstractScreenParameters>();
	public EventTrigger<QUATELORScreen, AbstractScreenParameters> QUATELORScreenOnShowEnd = new EventTrigger<QUATELORScreen, AbstractScreenParameters>();
	public EventTrigger<QUATELORScreen> QUATELORScreenOnHide = new EventTrigger<QUATELORScreen>();


	public AppsFlyerWrapper AppsFlyerWrapper { get; set; }

	public int LastUpdateTime { get; private set; }
	public ResourceStorageCache ResourceStorageCache { get; private set; }

	public float deltaTime
	{
		get { return Time.deltaTime; }
	}

	public event Action OnUpdate;

	/// <summary>
	/// Starts at 10 rather than 0, so the first cleanup check in Update comes about 10 seconds
	/// after start and later ones about every 20 seconds.
	/// </summary>
	private float _waitClearTimer = 10f;

	/// <summary>
	/// Unity runs Awake inside the AddComponent call in Create, so Instance and Scene are still
	/// unassigned while these services are built.
	/// </summary>
	protected void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		CachedServerTime = SharedTime.Instance.Now;

		InAppSystem = new InAppSystem();

		Debug = new DebugProvider();

		Pool = new CommonObjectsPool();

		Preferences = new PlayerPreferences();

		QUATELORSystem = new QUATELORSystem();

		SystemInfoProvider = new ExtendedSystemInfo();

		ConnectionInfos = new ClientConnectionInfos();

		ParamsLoader = new ClientParamsLoader(new UnityParamsLoaderContext());

		MainRaycast = new MainRaycast();

		MainResources = new MainResources();

		State = new MainApplicationState();

		InternalLevelsLoader = gameObject.AddComponent<MainInternalLevelsLoader>();

		Queue = gameObject.AddComponent<MainQueue>();

		EQueue = gameObject.AddComponent<EventQueue>();

		MainHardware = gameObject.AddComponent<MainHardware>();

		Performance = gameObject.AddComponent<MainPerformance>();

		BackKey = gameObject.AddComponent<MainBackKey>();

		MainStatistics = gameObject.AddComponent<MainStatistics>();

		MainHelpShift = gameObject.AddComponent<MainHelpShift>();

		MainVersioning = gameObject.AddComponent<MainVersioning>();

		MainStatisticsProviders = gameObject.AddComponent<MainStatisticsProvidersManager>();

		MainSocialNetworks = new MainSocialNetworks();

		ExitPoint = new MainExitPoint();

		GameNetworkErrorsReceivers.Instance.Init(new GameNetworkErrorsProcessor());
		
		AvatarLoader = new AvatarLoader();

		RateUsSubScreenCall = gameObject.AddComponent<RateUsSubScreenCall>();

		ResourceStorageCache = FindObjectOfType<ResourceStorageCache>();

		// The coroutine manager reads its frame time from this object's deltaTime property, which
		// forwards Unity's Time.deltaTime.
		CoroutineManager = new CoroutineManager()
		{
			TimeProvider = this
		};

		gameObject.AddComponent<TimeSynchronizer>();
	}

	/// <summary>
	/// Throws if an instance already exists; after Reset sets Instance to null, a new object can be
	/// created.
	/// </summary>
	public static void Create(Start.StartSceneManager startScene)
	{
		if(Instance != null)
			throw new Exception("MainApp already initialized");

		var go = new GameObject("-MainApplication");
		Instance = go.AddComponent<MainApplication>();
		Instance.Scene = startScene;

		// Keeps the object and its added components alive when scenes change, so Scene must be
		// reassigned by whoever loads a new scene.
		DontDestroyOnLoad(go);
	}

	/// <summary>
	/// Uses an "as" cast, so asking for a type other than the current scene manager's returns null
	/// instead of throwing.
	/// </summary>
	public T GetScene<T>() where T : BaseSceneManager
	{
		return Scene as T;
	}

	/// <summary>
	/// Only LocalMapGameMode gets the Base mode; every other T asks for the GlobalMap mode and is
	/// cast with "as", so an unrelated T yields null, as does a scene that is not a
	/// GameSceneManager.
	/// </summary>
	public T GetGameMode<T>() where T : GameMode
	{
		var gameScene = GetScene<GameSceneManager>();
		if(gameScene == null)
			return null;

		if(typeof(T) == typeof(LocalMapGameMode))
			return gameScene.GetMode<LocalMapGameMode>(GameModeType.Base) as T;

		return gameScene.GetMode<GlobalMapGameMode>(GameModeType.GlobalMap) as T;
	}

	/// <summary>
	/// Always returns Editor in this code, whatever platform the build runs on.
	/// </summary>
	public static ClientEnv GetClientEnv()
	{
		return ClientEnv.Editor;
	}

	public InstallationData GetInstallationData()
	{
		var installationData = new InstallationData
		{
			ClientEnv = GetClientEnv(),
			BundleId = ClientBundleIdStore.GetBundleId(Application.identifier),
			PartnerId = SystemInfoProvider.Partner,
			LoginPartnerId = SystemInfoProvider.Partner,
			AppsFlyerId = SystemInfoProvider.AppsFlyerId
		};

		// Only Russian and German get their own locale; every other system language, including
		// unknown, falls back to "en-US".
		switch (Application.systemLanguage)
		{
			case SystemLanguage.Russian:
				installationData.Locale = "ru-RU";
				break;
			case SystemLanguage.German:
				installationData.Locale = "de-DE";
				break;
			default:
				installationData.Locale = "en-US";
				break;
		}

		return installationData;
	}

	/// <summary>
	/// Both values are refreshed each fixed step; LastUpdateTime stays 0 until the first step has
	/// run.
	/// </summary>
	protected void FixedUpdate()
	{
		CachedServerTime = SharedTime.Instance.Now;
		LastUpdateTime = Tools.ClientTimeInSeconds;
	}

	private void Update()
	{
		OnUpdate?.Invoke();
		// The timer accumulates frame time and, once it reaches 20 seconds, triggers one check and
		// resets to 0 whether or not anything was unloaded.
		if (_waitClearTimer >= 20)
		{
			// Since && binds tighter than ||, this means a known memory size of at most 1024 MB,
			// or battery saving on. For example 1024 MB cleans up; 0 (unknown) cleans only with
			// battery saving; 2048 MB without battery saving does nothing.
			if (SystemInfo.systemMemorySize != 0 && SystemInfo.systemMemorySize <= 1024 || Preferences.BatterySaving)
			{
				if (ResourceStorage.Instance != null)
					ResourceStorage.Instance.UnloadUnused();
				// Passing false unloads the bundles' compressed data but keeps assets already
				// loaded from them.
				AssetBundle.UnloadAllAssetBundles(false);
			}
			_waitClearTimer = 0;
		}
		else
		{
			_waitClearTimer += Time.deltaTime;
		}

	}

	/// <summary>
	/// Together with OnApplicationQuit, which copies the start count into the finish count, the two
	/// counters are equal after a clean quit, so the log line here shows whether the previous
	/// session reached quit.
	/// </summary>
	public void ApplicationStarted()
	{
		UnityEngine.Debug.Log("APP START: " + Preferences.ApplicationStartCount + " -- " + Preferences.ApplicationFinishCount + " | " + Time.time);

		ErrorHandler.CheckAndLogUnhandledException();

		Preferences.ApplicationStartCount += 1;
		Preferences.Save();
	}

	public void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			if(ResourceStorage.Instance != null)
				ResourceStorage.Instance.UnloadUnused();
		}

		//Previous frame
		if(LastUpdateTime != 0)
		{
			if(Tools.ClientTimeInSeconds - LastUpdateTime > 120)
			{
				//Soft reload. App has been paused
				PreloaderManager.ReloadSoft();
				// Returning here skips the state notification, the pause log and the tutorial
				// funnel event for this call.
				return;
			}
		}

		State.OnApplicationPause(pause);

		LogManager.SendCustomLogMessage("Exit", "Pause", pause.ToString());

		// Only tutorial sessions report this exit reason, tagged with the current tutorial step.
		if(TutorialHelper.IsInTutorialMode)
			StatisticsHelper.SendFunnel(TutorialHelper.CurStep, TdEnums.ExitAppReason.Pause);
	}

	public void OnApplicationFocus(bool focus)
	{
		LogManager.SendCustomLogMessage("Exit", "Focus", focus.ToString());

		if(TutorialHelper.IsInTutorialMode)
			StatisticsHelper.SendFunnel(TutorialHelper.CurStep, TdEnums.ExitAppReason.Focus);
	}

	/// <summary>
	/// Several services are null-checked before uninit, while CoroutineManager, MainResources,
	/// AudioSystem and MainSocialNetworks are called directly, so those must have been created
	/// before quit.
	/// </summary>
	public void OnApplicationQuit()
	{
		LogManager.SendCustomLogMessage("Exit", "Quit", string.Empty);

		if(TutorialHelper.IsInTutorialMode)
			StatisticsHelper.SendFunnel(TutorialHelper.CurStep, TdEnums.ExitAppReason.Exit);

		GameNetworkErrorsReceivers.Instance.Uninit();

		if(MainHelpShift != null)
			MainHelpShift.Uninit();

		if(MainStatisticsProviders != null)
			MainStatisticsProviders.Uninit();

		// Passing true also destroys DOTween's cached tween instances, not just running tweens.
		DOTween.Clear(true);

		if(GameClient.Instance != null)
			GameClient.Instance.Reset();

		if(Preferences != null)
		{
			// Marks this session as finished by matching the start count, then saves so the value
			// survives the process ending.
			Preferences.ApplicationFinishCount = Preferences.ApplicationStartCount;
			Preferences.Save();
			UnityEngine.Debug.Log("APP QUIT: " + Preferences.ApplicationStartCount + " -- " + Preferences.ApplicationFinishCount);
		}

		CoroutineManager.StopAllCoroutines();
		MainResources.Uninit();
		AudioSystem.Uninit();
		MainSocialNetworks.Uninit();

		// The log client and error handler are shut down last, after every other service has been
		// released.
		uLogger.Uninit();
		ErrorHandler.Uninit();
	}

	public string GetLogServerUrl()
	{
		return ApplicationSettings.ReleaseLogServer.Host;
	}


	public static string TargetServer = "Prod";
	public static Type GetAppType()
	{
		// Always reports Prod here.
		return Type.Prod;
	}

	/// <summary>
	/// Everything inside works on the static Instance rather than this object; when Instance is
	/// already null the body is skipped and only the assignment below runs.
	/// </summary>
	public void Reset()
	{
		if(Instance != null)
		{
			Instance.CoroutineManager.StopAllCoroutines();

			if(ResourceStorage.Instance != null)
				ResourceStorage.Instance.UnloadUnused();
			// Unloading unused assets happens before the storage is uninitialised, since the
			// null-conditional call may tear the storage down.
			ResourceStorage.Instance?.Uninit();

			Instance.ConnectionInfos.ResetForReload();

			PushNotification.Reset();

			// Stops coroutines started directly on this MonoBehaviour, separate from those run by
			// CoroutineManager above.
			Instance.StopAllCoroutines();

			// Re-enables UI input in case it was blocked when the reset began.
			UICamera.ignoreAllEvents = false;

			Instance.InternalLevelsLoader.Clear();
			Instance.MainResources.Clear();

			TutorialHelper.Reset();
			QUATELORSystem.FullReset();
			QUATELORDialog.CurrentType = null;

			UICamera.list.Clear();
			UICamera.RequiredTags.Clear();
		}

		// Clearing the singleton lets Create build a fresh MainApplication after a reload.
		Instance = null;
	}
	public enum Type
	{
		Dev,
		Pre,
		Prod
	}

	/// <summary>
	/// Debug mode is enabled only once SetProvider has been given a non-null provider; IsDebugBuild
	/// always returns false here.
	/// </summary>
	public class DebugProvider
	{
		public bool IsEnabled

		{
			get { return Provider != null; }
		}


		public UI.NScreens.NLoginScreen.DebugDataProvider Provider { get; private set; }

		public void SetProvider(UI.NScreens.NLoginScreen.DebugDataProvider provider)
		{
			Provider = provider;
		}

		public static bool IsDebugBuild
		{
			get { return false; }
		}
	}
}
}
