/*
 * Builds the ordered task list that runs when the login scene is entered. GetTasksForUninit
 * extends the base list with optional resource bootstrapping, then master-server sign-in or its
 * emulation, the game-client login composite, and user and galaxy setup, with funnel statistics
 * steps placed between the stages. The game-client part is a CompositeConnectTask whose task list
 * comes from a lambda and which carries a reset callback for the game client. Order matters
 * because later tasks read state that earlier ones store, such as the verification result that the
 * map download reads.
 */
using System.Collections.Generic;
using SA.Shared.Logic.Commands.Results;
using Core;
using Core.SceneLoader;
using Core.SceneLoader.TaskManager;
using System;
using Firebase.Analytics;
using GameSettings;
using Login.Tasks;
using SA.Common.SharedProviders.Reporter;
using SA.Resources;
using SA.Shared.Logic.Transferable;
using Client.Base;
using Client.UserMap;
using Core.Network.ConnectionSettings;
using SA.Common.Versioning;
using Core.ErrorHandling;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;
using SA.Shared.Logic.Parameters;
using Client.Helpers;
using Client.Utilities.EventArgs;
using Client.Utilities;
using SA.Common.SharedProviders;
using SA.Initialization.Tasks;
using SA.Common.Resources;
using UnityEngine;
using Core.Utilities;
using Core.Analytics;
using SA.Shared.Logic.Modules.UserLogic.Stat;

namespace Login
{
    public class LoginSceneLoader : BaseSceneLoader
    {
        /// <summary>
        /// The switch type goes to the base class and is read back through SwitchType to decide
        /// whether the cache-preparation task is added.
        /// </summary>
        public LoginSceneLoader(PreloaderManager.SwitchSceneType switchType) : base(switchType)
        {
        }

        public override string SceneName => PreloaderManager.LoginSceneName;
        
        /// <summary>
        /// Starts from the base class's tasks and appends the login steps in the order they will
        /// run; the returned list is the whole pipeline.
        /// </summary>
        public override List<BaseTask> GetTasksForUninit(BaseSceneParameters parameters)
        {
            var app = MainApplication.Instance;
            var tasks = base.GetTasksForUninit(parameters);
            // Resource bootstrapping is queued only when ResourceStorage is not yet initialised;
            // otherwise these four tasks are skipped.
            if (!ResourceStorage.IsInitialized)
            {
                Debug.LogWarning("LoginSceneLoader ResourceStorage.Instance");
                tasks.Add(new InitConfigTask());
                tasks.Add(new InitNetworkTask());
                var manifestTask = new LoadManifestTask();
                tasks.Add(manifestTask);
                // Unlike the queued tasks, this Uninit runs at once while the list is being built,
                // before any task executes.
                if (ResourceStorage.Instance != null)
                {
                    ResourceStorage.Instance.Uninit();
                }
                // InitResourcesTask is given the manifest task instance, so it must stay after
                // LoadManifestTask in the list.
                tasks.Add(new InitResourcesTask(manifestTask));
            }

            tasks.Add(new InitMusicTask());
            tasks.Add(new LoginTaskStartPreloaderHTTimer("PreloaderAndHardTutorial"));
            tasks.Add(new LoginTaskApplyDebugPanelChanges());
            tasks.Add(new LoginTaskLoadStrings());
            tasks.Add(new LoginTaskSocialNetworkAuthentication());
            // The second argument of LoginTaskSendStatistics rises along the pipeline: 5 here,
            // then 15, 70, 80 and 90, with 30 and 60 inside the composite.
            tasks.Add(new LoginTaskSendStatistics(FunnelDataType.SplashScreen, 5));
            tasks.Add(new LoginTaskLoadInternalLevels());

            // The presence of a Master entry in ConnectionInfos picks the branch. With one, push
            // notifications are set up and a real master sign-in runs. Without one, only the
            // emulation task is queued.
            var serverInfosContainsMaster = app.ConnectionInfos.Infos.ContainsKey(ApplicationSettings.ServerType.Master);
            if (serverInfosContainsMaster)
            {
                tasks.Add(new LoginTaskInitializePushNotifications());
                tasks.Add(new LoginTaskSignInToMasterServer());
            }
            else
            {
                tasks.Add(new LoginTaskEmulateMasterServerId());
            }

            tasks.Add(new LoginTaskSendStatistics(FunnelDataType.MasterServerAuthorizationFinished, 15));
            tasks.Add(new LoginTaskInitResourcesSystem());

            // The composite runs after LoginTaskInitResourcesSystem and before the tasks that open
            // start screens and initialise the user galaxy.
            tasks.Add(CreateGameClientLoginCompositeTask());
            tasks.Add(new LoginTaskSendStatistics(FunnelDataType.GameClientLogInFinished, 70));

            tasks.Add(new LoginTaskOpenStartScreens());
            tasks.Add(new LoginTaskInitUserGalaxy());
            tasks.Add(new LoginTaskSendStatistics(FunnelDataType.LoadUserGalaxyInfoFinished, 80));
            tasks.Add(new LoginTaskInitUser());
            tasks.Add(new LoginTaskSessionReady());
            tasks.Add(new LoginTaskInitOtherSystems());
            
            // The cache is only prepared on a common switch (a normal login).
            if (SwitchType == PreloaderManager.SwitchSceneType.Common)
            {
                tasks.Add(new LoginTaskPrepareCache());
            }
            
            tasks.Add(new LoginTaskSendStatistics(FunnelDataType.InitOtherSystemsFinished, 90));
            tasks.Add(new LoginTaskPreloadScreenAssets(false));

            // BlockerTask receives the types of two tasks queued earlier. It sits after screen
            // asset preloading and before the events store update, which is the last task.
            var tasksToForceComplete = new List<Type>
            {
                typeof(LoginTaskLoadInternalLevels),
                typeof(LoginTaskOpenStartScreens)
            };
            tasks.Add(new BlockerTask(tasksToForceComplete));
            
            tasks.Add(new LoginTaskUpdateEventsStore());

            return tasks;
        }
        
        /// <remarks>
        /// If you need to add tasks to main pipeline, add it before completing, so they will be recorded on record  
        /// </remarks>
        private static CompositeConnectTask CreateGameClientLoginCompositeTask()
        {
            // The first lambda builds a fresh list each time it is called, so
            // RestrictedToActualizeParamsInMainThread is read at that moment, not when the loader
            // is created. The second lambda resets the current GameClient. The last argument is
            // the LoginError analytics event code cast to int.
            return new CompositeConnectTask
            (
                () =>
                {
                    var app = MainApplication.Instance;
                    var appSettings = app.ApplicationSettings;

                    var tasks = new List<BaseTask>
                    {
                        new LoginTaskCreateGameClient(),
                        new LoginTaskConnectToGameServer(),
                        new LoginTaskSendStatistics(FunnelDataType.ConnectingToGameServerFinished, 30),
                    };

                    // Embedded params are loaded first only when the settings restrict
                    // actualisation to the main thread; saved params are loaded in both cases.
                    if (appSettings.RestrictedToActualizeParamsInMainThread)
                    {
                        tasks.Add(new LoginTaskLoadEmbeddedParams());
                    }

                    tasks.Add(new LoginTaskLoadSavedParams());
                    // LoginTaskConnectAndVerify stores the verification result that
                    // LoginTaskDownloadMap reads, so this order must be kept. The map download is
                    // constructed with a timeout of 60.
                    tasks.Add(new LoginTaskConnectAndVerify());
                    tasks.Add(new LoginTaskDownloadMap(60));
                    tasks.Add(new LoginTaskConnectAndVerifyContinue());
                    tasks.Add(new LoginTaskSendStatistics(FunnelDataType.LoadUserGalaxyInfoFinished, 60));
                    tasks.Add(new LoginTaskSendStatistics(FunnelDataType.StartSessionMessageReceived, 60));
                    // ConnectAndVerify has already set ParamsLoader.ParamsValid by the time these
                    // params steps run.
                    tasks.Add(new LoginTaskDownloadParams());
                    tasks.Add(new LoginTaskActualizeParams());
                    tasks.Add(new LoginTaskApplyClientParamsChanges());
                    tasks.Add(new LoginTaskInitParams());

                    return tasks;
                },
                () => { GameClient.Instance.Reset(); },
                (int)GaCustomEvents.LoginError
            );
        }
    }
}
