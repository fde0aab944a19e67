/*
 * Drives every scene change by building an ordered list of loading tasks and handing it to a
 * TaskManager, which Update pumps once per frame. The public entry points SwitchScene, Reload and
 * ReloadSoft first tear down their own state and then reach the four-argument SwitchScene. That
 * method checks the scene name, picks loaders for the old and new scene through
 * CreateLoaderForScene, and assembles the task list in the private overload. InitTasks replaces
 * any existing manager, subscribes to its events and starts it. Completion in AllTasksFinished, or
 * the first failed task in TaskFinished, unsubscribes and drops the manager, so IsLoading and
 * CurrentProgress fall back to their idle values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core.ErrorHandling;
using Core.SceneLoader.CommonTasks;
using Core.SceneLoader.TaskManager;
using Game;
using Game.LocalMode.Helpers;
using Login;
using Login.Tasks;
using QUATELOR;
using QUATELOR.Screens;
using SA.Common.SharedProviders.Reporter;
using SA.Shared.Logic.Utilities;
using DG.Tweening;
using Start;
using UI.NScreens.NLoginScreen;
using UI.NScreens.NLocalMapScreen;
using UnityEngine;
using Client.Base;
using Client.Wrappers;
using Client.Wrappers.Tutorial;
using Core.Utilities;
using Core.Utilities.Other;

namespace Core.SceneLoader
{
    public class PreloaderManager : MonoBehaviour
    {
        /// <summary>
        /// KeepAsIs adds no GUI task, while ShowLoadingOnly adds PreloaderTaskPrepareGUIForLoading
        /// at the front of the list. Only ShowLoadingOnly is passed by the calls in this class.
        /// </summary>
        public enum SwitchSceneGUIBehaviour
        {
            KeepAsIs,
            ShowLoadingOnly,
        }

        /// <summary>
        /// Common is a normal transition between scenes. Reload tears the scene down and loads
        /// levels again. ReloadSoft stays in the current scene: it loads no level and instead
        /// resets the galaxy, the global map and the game client.
        /// </summary>
        public enum SwitchSceneType
        {
            Common,
            Reload,
            ReloadSoft
        }


        #region Scene loading logic

        public static string LoginSceneName
        {
            get { return "LoginScene"; }
        }

        public static string PreloaderSceneName
        {
            get { return "PreloaderScene"; }
        }

        public static string StartSceneName
        {
            get { return "StartScene"; }
        }

        public static string GameSceneName
        {
            get { return "GameScene"; }
        }

        /// <summary>
        /// Checks if the task manager is still running its tasks
        /// </summary>
        public bool IsLoading
        {
            // False whenever no manager exists, which covers the time before the first switch and
            // the time after a completion or a failure, since both of those null the manager.
            get { return _taskManager != null && _taskManager.Status == TaskPerformingStatus.Running; }
        }

        public bool IsGameLoaded
        {
            // _currentScene is set as soon as a switch is requested, so this also needs
            // AllTaskFinished to tell a finished GameScene load from one still in progress.
            get { return _currentScene == GameSceneName && AllTaskFinished; }
        }

        /// <summary>
        /// Checks if all tasks are finished
        /// </summary>
        public bool AllTaskFinished { get; private set; }

        /// <summary>
        /// Handed to the loaders and to the scene tasks while the list is built, and cleared again
        /// once all tasks finish.
        /// </summary>
        private BaseSceneParameters _currentParameters;
        private TaskManager.TaskManager _taskManager;

        #endregion

        public float CurrentProgress
        {
            get
            {
                // Reads 0 when no manager exists, including right after a successful load, because
                // AllTasksFinished nulls the manager.
                var progress = _taskManager == null ? null : (float?)_taskManager.CurrentProgress;
                return progress != null ? progress.Value : 0f;
            }
        }

        public bool NeedChangeProgress
        {
            // _unloadedScene is non-null only for Common switches, so reloads never mirror
            // progress onto the login bar. Leaving StartScene doesn't either. For example, a
            // Common switch from LoginScene to GameScene makes this true.
            get { return !string.IsNullOrEmpty(_unloadedScene) && _unloadedScene != StartSceneName; }
        }

        /// <summary>
        /// In this class it is only ever reset to false, when the preloader GUI is shown.
        /// </summary>
        public bool LoadingBarFilled { get; private set; }

        /// <summary>
        /// As getting the Application.loadedLevelName itself takes too much time (>1..3ms)
        /// and it's going to be done every frame in the Update for, save it here.
        /// </summary>
        private string _currentScene;

        /// <summary>
        /// At this point, we assume the scene we came from has already been unloaded.
        /// </summary>
        private string _unloadedScene;

        /// <summary>
        /// StartProgress of the last manager that completed. InitTasks falls back to it when a
        /// negative startProgress arrives and no manager is alive.
        /// </summary>
        private float _lastStartProgress;
        /// <summary>
        /// Keeps ResyncSoft from starting a second resync. Only AllTasksFinished clears it.
        /// </summary>
        private bool _isResyncNow;

        /// <summary>
        /// Raised with the full type name of the current scene manager, after the loading GUI has
        /// been handled and before AllTaskFinished becomes true.
        /// </summary>
        public static event Action<string> AllTasksFinishedForSceneEvent;
        
        /// <summary>
        /// The component lives on a new GameObject of its own, and its Update is what advances
        /// loading.
        /// </summary>
        public static PreloaderManager Create()
        {
            var goPreloaderManager = new GameObject("-PreloaderManager");
            return goPreloaderManager.AddComponent<PreloaderManager>();
        }

        /// <summary>
        /// Records _currentScene, as the four-argument overload also does.
        /// </summary>
        public void SwitchScene(string newSceneName, BaseSceneParameters parameters = null, float startProgress = 0f)
        {
            _currentScene = newSceneName;
            // This overload always uses a Common switch.
            SwitchScene(newSceneName, SwitchSceneType.Common, parameters, startProgress);
        }

        public void SwitchScene(string newLevel, SwitchSceneType switchType, BaseSceneParameters parameters, float startProgress)
        {
            // Names not in the build settings raise a reloadable error, and the method returns
            // before any state changes.
            if (!Application.CanStreamedLevelBeLoaded(newLevel))
            {
                ErrorHandler.Process(new ReloadableException(GameErrorType.UnknownSceneName,
                    "Unknown scene name.", "Invalid scene name *" + newLevel + "* requested for the loading. "));
                return;
            }

            // Read before any level loads, while Application.loadedLevelName still names the scene
            // being left.
            _unloadedScene = switchType == SwitchSceneType.Common ? Application.loadedLevelName : null;
            _currentScene = newLevel;

            // With force false, the outgoing loader falls back to StartSceneLoader when leaving
            // PreloaderScene or reloading from LoginScene. The incoming loader is forced, so
            // newLevel must be one of the three keys in SceneTransactionInfo.
            var previousSceneLoader = CreateLoaderForScene(Application.loadedLevelName, switchType, false);
            var nextSceneLoader = CreateLoaderForScene(newLevel, switchType, true);
            SwitchScene(previousSceneLoader, nextSceneLoader, switchType, SwitchSceneGUIBehaviour.ShowLoadingOnly,
                parameters, startProgress);
        }

        /// <summary>
        /// The order of the list is the order of execution. A Common switch with both settings on
        /// gives: prepare GUI, uninit scene, server chooser, old init tasks, old uninit tasks, load
        /// PreloaderScene, unload assets, load next scene, pre-init, init, new init tasks. A
        /// ReloadSoft switch gives: skip frame, prepare GUI, skip frame, reset galaxy, reset map,
        /// old uninit tasks, reset client, new init tasks.
        /// </summary>
        private void SwitchScene(BaseSceneLoader previousSceneLoader, BaseSceneLoader nextSceneLoader,
            SwitchSceneType switchType,  SwitchSceneGUIBehaviour guiBehaviour, BaseSceneParameters parameters, float startProgress)
        {
            _currentParameters = parameters;

            var tasks = new List<BaseTask>();

            if (switchType == SwitchSceneType.ReloadSoft)
            {
                tasks.Add(new PreloaderTaskSkipFrame(1));
            }

            if (guiBehaviour == SwitchSceneGUIBehaviour.ShowLoadingOnly)
            {
                tasks.Add(new PreloaderTaskPrepareGUIForLoading());
            }

            if (switchType == SwitchSceneType.ReloadSoft)
            {
                // After PreloaderTaskPrepareGUIForLoading we glitched the edge case:
                // another task waits for viewport create from SwitchScene, though the viewport is going to be disposed
                // by another PreloaderTaskPrepareGUIForLoading.
                // So to release the current viewport, skip here one more frame.
                tasks.Add(new PreloaderTaskSkipFrame(1));
                tasks.Add(new LoginTaskResetUserGalaxy());
                tasks.Add(new GameTaskResetGlobalMap());
            }

            if (switchType != SwitchSceneType.ReloadSoft)
            {
                // The flag tells the uninit task whether this is a full Reload.
                tasks.Add(new PreloaderTaskUninitScene(switchType == SwitchSceneType.Reload));
            }

            if (switchType == SwitchSceneType.Common)
            {
                tasks.Add(new GlobalServerChooser());
                // Only in Common switches does the outgoing loader contribute its init tasks, and
                // they are placed before its uninit tasks.
                tasks.AddRange(previousSceneLoader.GetTasksForInit(_currentParameters));
            }

            tasks.AddRange(previousSceneLoader.GetTasksForUninit(_currentParameters));

            if (switchType != SwitchSceneType.Common)
            {
                // Used by Reload and ReloadSoft, after the outgoing scene's uninit tasks.
                tasks.Add(new PreloaderTaskResetGameClient());
            }

            if (switchType != SwitchSceneType.ReloadSoft)
            {
                if (MainApplication.Instance.ApplicationSettings.LoadPreloaderScene)
                {
                    tasks.Add(
                        new PreloaderTaskLoadLevel(
                            2f,
                            PreloaderSceneName));
                }

                if (MainApplication.Instance.ApplicationSettings.InvokeCleanupTasksOnScenesSwitch)
                {
                    tasks.Add(
                        new PreloaderTaskUnloadUnusedAssets(
                            2f));

                }

                // The actual level load runs only for Common and Reload. ReloadSoft keeps the
                // loaded scene and only runs the incoming loader's init tasks.
                tasks.Add(new PreloaderTaskLoadLevel(
                    2f,
                    nextSceneLoader.SceneName));
                tasks.Add(new PreloaderTaskPreInitScene(_currentParameters));
                tasks.Add(new PreloaderTaskInitScene(0f, _currentParameters));

            }

            tasks.AddRange(nextSceneLoader.GetTasksForInit(_currentParameters));

            InitTasks(tasks, startProgress);

        }

        /// <summary>
        /// A negative startProgress means "continue where the previous load started". It takes the
        /// StartProgress of a live manager, or else _lastStartProgress. For example, Reload(-1)
        /// while a manager started at 40 is running makes the new manager start at 40. A live
        /// manager is uninitialised and replaced.
        /// </summary>
        private void InitTasks(List<BaseTask> tasks, float startProgress)
        {
            var withPrevStart = startProgress < 0f;
            var prevStart = 0f;

            if (_taskManager != null)
            {
                if (withPrevStart)
                {
                    prevStart = _taskManager.StartProgress;
                }

                _taskManager.Uninit();
                _taskManager = null;
            }
            else if (withPrevStart)
            {
                prevStart = _lastStartProgress;
            }

            _taskManager = new TaskManager.TaskManager(tasks, 3);
            _taskManager.AllTasksFinished += AllTasksFinished;
            _taskManager.TaskFinished += TaskFinished;
            // Decided once, when the manager is created, from the _unloadedScene value that was
            // just set by SwitchScene.
            if (NeedChangeProgress)
            {
                _taskManager.ProgressChanged += OnProgressChanged;
            }

            MainApplication.Instance.State.LoadingStarted();
            _taskManager.Run(withPrevStart ? prevStart : startProgress);
            AllTaskFinished = false;
        }

        private void OnProgressChanged(float progress)
        {
            // Progress is on a 0–100 scale. For example, 57.8 shows "57%" and fills the bar to
            // 0.578. Nothing happens unless the login screen is the current screen.
            var loginScreen = QUATELORSystem.Instance.CurrentScreen as LoginScreen;
            if (loginScreen != null)
            {
                var progressText = (int) progress + "%";
                loginScreen.ProgressBar.SetValueTo(progressText, progress / 100);
                loginScreen.ProgressBar.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Runs once when the last task finishes. After notifying listeners, it marks loading done,
        /// stores the start progress, and detaches and disposes the manager.
        /// </summary>
        private void AllTasksFinished()
        {
            var mainApp = MainApplication.Instance;
            // The login scene keeps its screen, because the login UI itself lives there.
            if (mainApp.Scene.GetType() != typeof (LoginSceneManager))
            {
                // Stop showing "Loading" on preloader / login 
                ShowPreloaderGUI(false);
            }
            
            AllTasksFinishedForSceneEvent.NullCheckInvoke(mainApp.Scene.GetType().ToString());

            AllTaskFinished = true;

            _currentParameters = null;

            // Saved before disposal so that a later negative startProgress can resume from it.
            _lastStartProgress = _taskManager.StartProgress;
            _taskManager.AllTasksFinished -= AllTasksFinished;
            _taskManager.TaskFinished -= TaskFinished;
            _taskManager.ProgressChanged -= OnProgressChanged;
            _taskManager.Uninit();
            _taskManager = null;

            _isResyncNow = false;
        }

        /// <summary>
        /// Successful or running results are ignored. On a failure the manager is interrupted and
        /// dropped, so no later task runs, AllTasksFinished is not raised and AllTaskFinished stays
        /// false.
        /// </summary>
        private void TaskFinished(TaskManager.TaskManager.TaskFinishedEventArgs args)
        {
            if (args.Result.Type != TaskExecuteResultType.Failed)
            {
                return;
            }

            _taskManager.Interrupt();
            _taskManager.AllTasksFinished -= AllTasksFinished;
            _taskManager.TaskFinished -= TaskFinished;
            _taskManager.ProgressChanged -= OnProgressChanged;
            _taskManager.Uninit();
            _taskManager = null;

            var taskName = args.Task != null ? args.Task.GetReadableName() : "<null>";
            // Drops the task-family prefix from the name, so a name like LoginTaskX is reported as
            // X in errorName and in the message.
            taskName = taskName.Replace("LoginTask", string.Empty).Replace("PreloaderTask", string.Empty);

            var errorName = GameErrorType.TaskFailedErr + "_" + taskName;
            var text = "Task " + taskName + " failed. " + args.Message + ". " + args.Result.Message;

            // Report sends a reloadable error with statistics, ConnectionReport goes through the
            // connection error path as type Other, and every other report type sends a reloadable
            // error without statistics.
            if (args.Result.ReportType == TaskErrorReportType.Report)
            {
                ErrorHandler.Process(new ReloadableException(GameErrorType.TaskFailedErr, errorName, errorName, text));    
            }
            else if (args.Result.ReportType == TaskErrorReportType.ConnectionReport)
            {
                ConnectionFailedException.ReportError(ConnectionErrorType.Other, null);        
            }
            else
            {
                ErrorHandler.Process(new ReloadableNoStatisticsSendException(GameErrorType.TaskFailedErr, errorName, errorName, text));    
            }
        }

        /// <summary>
        /// Unity calls this every frame; the error handler is updated even when no load is running.
        /// </summary>
        protected void Update()
        {
            if (_taskManager != null)
            {
                _taskManager.Update();
            }

            ErrorHandler.Update();
        }

        /// <summary>
        /// Clears the stored message history and, in tutorial mode, forces a reconnect. It then
        /// starts at most one resync at a time, returning to the main screen once the resync is
        /// done.
        /// </summary>
        public void ResyncSoft()
        {
            if (GameClient.Instance != null && GameClient.Instance.ClientMessenger != null &&
                GameClient.Instance.ClientMessenger.Store != null)
            {
                GameClient.Instance.ClientMessenger.Store.ClearHistory();
            }

            if (TutorialHelper.IsInTutorialMode)
            {
                GameClient.Instance?.ForceReconnect(false);
            }

            if (GameClient.Instance != null && !_isResyncNow)
            {
                GameClient.Instance.IsLoadGame = false;
                _isResyncNow = true;
                GameClient.Instance.ForceResync(QUATELORSystem.Instance.BackToMainScreen);
            }
        }

        /// <summary>
        /// Falls back to a full Reload outside GameScene or once the state refuses another soft
        /// reload. Otherwise it resets the client-side UI and services in place and switches to
        /// GameScene as ReloadSoft. Any exception along the way logs a silent error and schedules
        /// the app to quit.
        /// </summary>
        public void ReloadSoft()
        {
            if (!(MainApplication.Instance.Scene is GameSceneManager))
            {
                uLogger.Log("Requested soft reload but the current scene is unsupported for it", uLogLevel.Error);
                Reload();

                return;
            }

            if (!MainApplication.Instance.State.CanRunSoftReload())
            {
                uLogger.Log("Requested soft reload but the limit is reached", uLogLevel.Error);
                Reload();

                return;
            }

            try
            {
                // Set before the switch so the local map listeners are rebuilt once the scene
                // comes back up.
                LocalMapModeHelper.ReinitListenersAfterSoftRelaunch = true;
                if (GameClient.Instance != null)
                {
                    GameClient.Instance.IsLoadGame = false;
                }
                var reporter = SharedActionsReporter.Instance.Get();
                reporter.ReportMajor(ReportedUserActionType.ReloadSoft);
                MainApplication.Instance.State.RegisterReloadSoft();

                if (GameClient.Instance != null && GameClient.Instance.ClientMessenger != null &&
                    GameClient.Instance.ClientMessenger.Store != null)
                {
                    GameClient.Instance.ClientMessenger.Store.ClearHistory();
                }

                SafeInvokers.Safe(() =>
                {
                    if (GameClient.Instance.FlightsStore != null)
                    {
                    }
                });

                var quateLorSystem = MainApplication.Instance.QUATELORSystem;
                quateLorSystem?.ClientDeferredEvents?.Uninit();
                TutorialHelper.Uninitialize();

                quateLorSystem?.HideAllExceptMain();
                
                MainApplication.Instance.OnlineChecker.Stop();
                MainApplication.Instance.NotificationSystem.Init();
                MainApplication.Instance.DialogManager.HideAll(true);

                Cleanup();
                ShowPreloaderGUI(false);
                SwitchScene(GameSceneName, SwitchSceneType.ReloadSoft, null, 0f);
            }
            catch (Exception e)
            {
                GameError.Silent(GameErrorType.ReloadErr, "Soft Reload Error", e.ToString());
                StartCoroutine(QuitAfterDelay());
            }
        }

        /// <summary>
        /// Any exception thrown during teardown is logged silently and followed by a quit two
        /// seconds later, instead of being retried.
        /// </summary>
        public void Reload(float startProgress = 0f)
        {
            if (GameClient.Instance != null)
            {
                GameClient.Instance.IsLoadGame = false;
            }

            try
            {
                ReloadInternal(startProgress);
            }
            catch (Exception e)
            {
                GameError.Silent(GameErrorType.ReloadErr, "Reload Error", e.ToString());
                StartCoroutine(QuitAfterDelay());
            }
        }

        /// <summary>
        /// Only stops a running manager. It neither detaches handlers nor nulls the field.
        /// </summary>
        public void ForceInterruptTaskManager()
        {
            if (_taskManager != null && _taskManager.Status == TaskPerformingStatus.Running)
            {
                _taskManager.Interrupt();
            }
        }

        /// <summary>
        /// In the editor it only logs a warning. A built player force-quits through the exit point.
        /// </summary>
        private IEnumerator QuitAfterDelay()
        {
            yield return new WaitForSeconds(2f);

            if (Application.isEditor)
            {
                Debug.LogWarning("FATAL: RESTART THE PLAYER. ON DEVICE IT WILL CLOSE THE APP"); 
            }
            else
            {
                Debug.LogWarning("FATAL: QUITTING THE APP");
                MainApplication.Instance.ExitPoint.ForceQuit();
            }
        }

        /// <summary>
        /// Tears down client, audio, help, statistics, levels, scene manager, screens, tweens,
        /// notifications, dialogs and connection state, then switches to LoginScene as Reload. When
        /// already on LoginScene, the outgoing loader is the StartSceneLoader fallback.
        /// </summary>
        private void ReloadInternal(float startProgress)
        {
            if (GameClient.Instance != null)
            {
                GameClient.Instance.IsLoadGame = false;
            }

            var reporter = SharedActionsReporter.Instance.Get();
            reporter.ReportMajor(ReportedUserActionType.Reload);
            MainApplication.Instance.State.RegisterReload();

            SafeInvokers.Safe(() =>
            {
                if (GameClient.Instance != null && GameClient.Instance.FlightsStore != null)
                {
                    GameClient.Instance.FlightsStore.ClearAll();
                }
            });

            var quateLorSystem = MainApplication.Instance.QUATELORSystem;
            quateLorSystem?.ClientDeferredEvents?.Uninit();

            TutorialHelper.Uninitialize();
            MainApplication.Instance.AudioSystem.GameStateUninit();
            MainApplication.Instance.MainHelpShift.Logout();
            MainApplication.Instance.MainStatistics.ForceProcessEvents();
            MainApplication.Instance.InternalLevelsLoader.Reload();

            if (GameClient.Instance != null)
            {
                GameClient.Instance.Reset();
            }

            var sceneManager = MainApplication.Instance.Scene;
            if (sceneManager != null)
            {
                sceneManager.Uninit();
            }

            if (quateLorSystem != null)
            {
                // Hides the current screen before DOTween.Clear and the system reset, and an
                // exception thrown while hiding it is contained inside SafeInvokers.Safe.
                SafeInvokers.Safe(() => quateLorSystem.HideCurrentScreen(true, true, false, null));
            }

            DOTween.Clear(true);

            if (quateLorSystem != null)
            {
                quateLorSystem.Reset(false);
                quateLorSystem.TrailEffectSystem.Init();
            }

            MainApplication.Instance.NotificationSystem.Init();
            MainApplication.Instance.DialogManager.HideAll(true);

            MainApplication.Instance.OnlineChecker.Stop();
            MainApplication.Instance.ConnectionInfos.ResetForReload();
            MainApplication.Instance.UIPopupSystem.Reload();

            Cleanup();
            ShowPreloaderGUI(false);
            SwitchScene(LoginSceneName, SwitchSceneType.Reload, null, startProgress);
        }
        
        /// <summary>
        /// Shared by both reload paths just before the scene switch, releasing inactive draw calls
        /// and letting the resource holder react to the reload.
        /// </summary>
        public void Cleanup()
        {
            UIDrawCall.ReleaseInactive();
            MainApplication.Instance.MainResources.OnReload();
        }

        /// <summary>
        /// Specially made for login screen
        /// </summary>
        public void ShowPreloaderGUI(bool visible)
        {
            uLogger.Log("ShowPreloaderGUI : " + visible, uLogLevel.Debug);

            if (visible)
            {
                QUATELORSystem.Instance.ShowScreen(ScreenType.Login,
                    new BaseScreenParameters(false, false));

                LoadingBarFilled = false;
                var loginScreen = QUATELORSystem.Instance.CurrentScreen as LoginScreen;
                if (loginScreen != null)
                {
                    loginScreen.ProgressBar.value = 0;
                    loginScreen.ProgressBar.SetValueTo("0%", 0);
                    loginScreen.ProgressBar.gameObject.SetActive(true);
                }
            }
            else
            {
                var loginScreen = QUATELORSystem.Instance.CurrentScreen as LoginScreen;
                if (loginScreen != null)
                {
                    QUATELORSystem.Instance.CurrentScreen.Hide(false, null);
                }
            }
        }
        
        #region Scene switch mechanics

        /// <summary>
        /// A new dictionary is built on every access. Each entry maps one of the three scene names
        /// to a factory that builds its loader for the given switch type.
        /// </summary>
        public static Dictionary<string, Func<SwitchSceneType, BaseSceneLoader>> SceneTransactionInfo
        {
            get
            {
                return new Dictionary<string, Func<SwitchSceneType, BaseSceneLoader>>()
                {
                    { GameSceneName, type => new GameSceneLoader(type) },
                    { LoginSceneName, type => new LoginSceneLoader(type) },                 
                    { StartSceneName, type => new StartSceneLoader(type) }                    
                };
            }
        }

        /// <summary>
        /// For example, ("PreloaderScene", Common, false) gives StartSceneLoader, and
        /// ("LoginScene", Reload, false) while LoginScene is loaded also gives StartSceneLoader.
        /// With force true the name always goes through SceneTransactionInfo, so an unlisted name
        /// throws KeyNotFoundException.
        /// </summary>
        public static BaseSceneLoader CreateLoaderForScene(string sceneName, SwitchSceneType type, bool force)
        {
            if (!force)
            {
                if(sceneName == PreloaderSceneName || (type == SwitchSceneType.Reload && Application.loadedLevelName == LoginSceneName))
                {
                    uLogger.Log("Using default scene loader for " + sceneName, uLogLevel.Message, "Login");
                    return new StartSceneLoader(type);
                }
            }
            return SceneTransactionInfo[sceneName].Invoke(type);
        }

        #endregion
    }
}
