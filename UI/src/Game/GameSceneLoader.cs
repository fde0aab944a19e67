/*
 * Builds the ordered task lists the preloader runs when the game scene is entered or left. On a
 * soft reload the login chain is rebuilt first: master server sign-in or an emulated id, then a
 * retrying game-client connection, then user and session setup. After that comes the common tail
 * of frame skips, start-mode activation and purchase validation. The game-client connection is a
 * composite whose inner list depends on whether game parameters were already loaded.
 */
using System.Collections.Generic;
using Core;
using Core.ErrorHandling;
using Core.SceneLoader;
using Core.SceneLoader.CommonTasks;
using Core.SceneLoader.TaskManager;
using Core.Utilities;
using GameSettings;
using Login.Tasks;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Modules.UserLogic.Stat;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace Game
{
    public class GameSceneLoader : BaseSceneLoader
    {
        public GameSceneLoader(PreloaderManager.SwitchSceneType switchType)
            : base(switchType)
        {
        }

        public override string SceneName { get { return PreloaderManager.GameSceneName; } }

        public override List<BaseTask> GetTasksForInit(BaseSceneParameters parameters)
        {
            MainApplication application = MainApplication.Instance;
            var tasks = base.GetTasksForInit(parameters);

            GameStartLoadTimeChecker.SwitchSceneType(SwitchType);

            if (SwitchType == PreloaderManager.SwitchSceneType.ReloadSoft)
            {
                // Signing in to the master server and initializing push notifications happen only
                // when the connection info lists a master server; otherwise
                // LoginTaskEmulateMasterServerId takes their place.
                bool hasMasterServer = application.ConnectionInfos.Infos.ContainsKey(ApplicationSettings.ServerType.Master);
                if (hasMasterServer)
                {
                    tasks.Add(new LoginTaskInitializePushNotifications());
                    tasks.Add(new LoginTaskSignInToMasterServer());
                }
                else
                {
                    tasks.Add(new LoginTaskEmulateMasterServerId());
                }

                tasks.Add(CreateGameClientLoginCompositeTask());
                tasks.Add(new LoginTaskInitUserGalaxy());
                tasks.Add(new LoginTaskInitUser());
                tasks.Add(new LoginTaskSessionReady());
                tasks.Add(new LoginTaskUpdateEventsStore());
            }

            tasks.Add(new PreloaderTaskSkipFrame(2));
            tasks.Add(new Tasks.GameTaskActivateStartMode());

            // A soft reload skips the Started funnel statistic, so only other ways of entering the
            // scene send it.
            if (SwitchType != PreloaderManager.SwitchSceneType.ReloadSoft)
                tasks.Add(new LoginTaskSendStatistics(FunnelDataType.Started, 100));

            tasks.Add(new LoginTaskValidatePendingPurchases());
            return tasks;
        }

        public override List<BaseTask> GetTasksForUninit(BaseSceneParameters parameters)
        {
            var tasks = base.GetTasksForUninit(parameters);

            // Leaving by soft reload deactivates the current mode here, matching the start mode
            // that is activated again on re-entry.
            if (SwitchType == PreloaderManager.SwitchSceneType.ReloadSoft)
            {
                tasks.Add(new Tasks.GameTaskDeactivateCurrentMode());
            }

            return tasks;
        }

        private static CompositeConnectTask CreateGameClientLoginCompositeTask()
        {
            // The first lambda builds the task list, so GameParams.Instance is checked when
            // CompositeConnectTask invokes it, not when this method runs. The second lambda resets
            // the GameClient and is passed along with retryAttempts 2.
            return new CompositeConnectTask(() =>
            {
                MainApplication application = MainApplication.Instance;
                ApplicationSettings settings = application.ApplicationSettings;
                List<BaseTask> tasks = new List<BaseTask>();

                tasks.Add(new LoginTaskCreateGameClient());
                tasks.Add(new LoginTaskConnectToGameServer());

                // If parameters were not loaded at startup, saved params are loaded before
                // connecting, and the download, actualize and apply steps follow the map download.
                // Otherwise LoginTaskInitParams is the only parameter step.
                bool paramsWasNotLoadedOnStart = GameParameters.GameParams.Instance == null;
                if (paramsWasNotLoadedOnStart)
                {

                    // Embedded params are loaded first only in main-thread mode. The same setting
                    // later picks LoginTaskActualizeParams over the threaded variant.
                    if (MainApplication.Instance.ApplicationSettings.RestrictedToActualizeParamsInMainThread)
                    {
                        tasks.Add(new LoginTaskLoadEmbeddedParams());
                    }

                    tasks.Add(new LoginTaskLoadSavedParams());
                }

                tasks.Add(new LoginTaskConnectAndVerify());
                tasks.Add(new LoginTaskDownloadMap(60f));
                tasks.Add(new LoginTaskConnectAndVerifyContinue());

                if (paramsWasNotLoadedOnStart)
                {
                    tasks.Add(new LoginTaskDownloadParams());
                    if (settings.RestrictedToActualizeParamsInMainThread)
                    {
                        tasks.Add(new LoginTaskActualizeParams());
                    }
                    else
                    {
                        tasks.Add(new LoginTaskActualizeParamsThreaded());
                    }
                    tasks.Add(new LoginTaskApplyClientParamsChanges());
                }

                tasks.Add(new LoginTaskInitParams());

                return tasks;
            }, () =>
            {
                GameClient.Instance.Reset();
            }, retryAttempts: 2);
        }
    }
}
