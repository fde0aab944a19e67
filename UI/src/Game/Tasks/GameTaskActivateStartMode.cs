/*
 * Startup task that picks the first map mode, then marks itself succeeded and starts session-level
 * services. A tutorial bookmark or the Base mode opens the local map; otherwise it reloads
 * flights, opens the global map and moves the viewport to the user's planet.
 */
using Core;
using Core.SceneLoader.TaskManager;
using Core.Statistics;
using Game.Common.Modes;
using Game.GlobalMode;
using Game.LocalMode;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace Game.Tasks
{
    /// <summary>
    ///     Activate global or local map (depends on global tutorial progress).
    /// </summary>
    public class GameTaskActivateStartMode : BaseTaskWithResult
    {
        public override void Enter()
        {
            base.Enter();

            var mode = GameSceneManager.CurrentGameModeType;

            var tutorialBookmark = GameClient.Instance.User.TutorialSystem.TutorialBookmark;
            // A non-null bookmark opens the local map whatever the current mode is.
            if (tutorialBookmark != null || mode == GameModeType.Base)
            {
                MainApplication.Instance.GetScene<GameSceneManager>().ActivateLocalMapMode();
            }
            else
            {
                var flightsController = MainApplication.Instance.GetGameMode<GlobalMapGameMode>()
                    .ModeModel.ModeController.FlightsRequestsController;
                // Flights are reloaded before the global map is activated.
                flightsController.ReLoadFlights();
                MainApplication.Instance.GetScene<GameSceneManager>().ActivateGlobalMapMode();

                var controller = MainApplication.Instance.GetGameMode<GlobalMapGameMode>()
                    .ModeModel.ModeController.ViewportController;
                var planetId = GameClient.Instance.PlanetProvider.UserPlanet.Id;
                controller.MoveToPlanetId(planetId);
            }


            // The result is set before the statistics, reconnect event, online checker and promo
            // screen calls that follow.
            Result = TaskExecuteResultType.Succeded;

            GameStartLoadTimeChecker.SendStata();
            GameDestroyer.isCanDestroy = true;
            
            MainApplication.Instance.UpdateAfterReconnectEvent.Publish(null);
            MainApplication.Instance.OnlineChecker.Begin();
            MainApplication.Instance.InAppSystem.TryShowPromoScreen();
            
            // Reports a session start with the user's login count.
            StatisticsHelper.SendEvent(StatisticsClientEvent.Session, StatisticsClientEventParam.Start,
                GameClient.Instance.User.LoginCount);
        }
    }
}
