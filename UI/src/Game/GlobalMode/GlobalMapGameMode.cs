/*
 * Runs the global map as a game mode. Init wires the model, controller, FX manager and viewport,
 * and centres the camera on the user's planet. Activate and Deactivate open and close the map
 * screen and manage the screen-shown subscription. Update ticks providers and viewport each frame
 * and pushes the viewport rectangle to active providers when camera motion starts or stops, and on
 * every fifth frame. A reconnect resets the map, removing planets, and returns the camera to the
 * home planet.
 */
using System.Collections;
using UnityEngine;
using Core;
using Game.Common.Modes;
using Game.GlobalMode.Behaviour.Controllers;
using Game.GlobalMode.Behaviour.Controllers.Providers.Base;
using Game.GlobalMode.Helpers;
using Game.GlobalMode.Viewport;
using Game.GlobalMode.Visual.Fleets;
using QUATELOR;
using QUATELOR.Screens;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Common.SharedProviders.Reporter;
using UI.NScreens.NGlobalMapScreen;
using Game.GlobalMode.Objects;

namespace Game.GlobalMode
{
    public class GlobalMapGameMode : GameMode
    {
        /// <summary>
        /// Parent for every effect that the map's FXManager spawns.
        /// </summary>
        [SerializeField]
        private Transform _containerFX;

        public GlobalMapModeModel ModeModel;
        public ModeController ModeController;

        public MapProvidersParams ProvidersParams;

        public FleetLineController FleetLineController
        {
            get { return ModeController.FleetLineController; }
        }

        public MapProvidersController ProvidersController
        {
            get { return ModeController.ProvidersController; }
        }

        private GlobalMapCameraViewport _viewPort;
        private bool _lastCameraMoveState;

        /// <summary>
        /// Starts true so that the first Update pushes the camera rectangle to the providers.
        /// </summary>
        private bool _isNeedUpdate = true;

        public FXManager MapFXManager { get; private set; }

        public override IEnumerator Init()
        {
            gameObject.AddComponent<ServerLagUtils>();

            GlobalMapModeGizmosDrawer drawer = null;
            // The gizmo drawer exists only in the editor; elsewhere null is passed to the
            // controller.
            if (GameSettings.ApplicationSettings.IsEditor)
            {
                drawer = gameObject.AddComponent<GlobalMapModeGizmosDrawer>();
                drawer.Init(this);
            }

            MapFXManager = new FXManager("DynamicContent/GlobalMap/FX/", _containerFX);

            ModeModel.Init(this, ModeController);
            ModeController.Init(this, ModeModel, drawer);
            // The map's object pools (planets, NPC stations, suns, battles) take their release type
            // before the first quads place objects on the map.
            ModeModel.Objects.PreInitWorld();
            // The viewport comes from the controller, so it is read only after
            // ModeController.Init, and MoveToPlanet needs it.
            _viewPort = ModeController.ViewportController;
            MoveToPlanet(GameClient.Instance.PlanetProvider.UserPlanet.Id);

            MainApplication.Instance.UpdateAfterReconnectEvent.Subscribe(OnReconnectHandler);

            yield break;
        }

        private void OnReconnectHandler(SA.Shared.Logic.Transferable.StartSessionData session)
        {
            // Reset(true) also removes planets; the camera then goes to the home planet id, not to
            // UserPlanet as in Init.
            Reset(true);
            MoveToPlanet(GameClient.Instance.User.HomePlanetId);
        }

        public override void Activate(object parameters)
        {
            // A repeated activation is ignored, so the screen and the OnShow handler are set up
            // once per activation.
            if (Active)
                return;

            base.Activate(parameters);

            ModeModel.Activate();
            ModeController.Activate();

            var screenParams = parameters as GlobalMapScreenParameters;

            MainApplication.Instance.QUATELORSystem.OpenAndRegisterMainScreen(ScreenType.GlobalMap, screenParams);
            PlanetId? starSystemId = null;

            if (screenParams != null)
            {
                // The planet id is built from the screen parameters' coordinates, narrowed to
                // short.
                var planetId = new PlanetId { X = (short)screenParams.PlanetX, Y = (short)screenParams.PlanetY };
                starSystemId = planetId;
                MoveToPlanet(starSystemId.Value);
            }
            // The report carries the planet id string, or an empty string when no coordinates were
            // passed.
            SharedActionsReporter.Instance.Get().ReportMajor(ReportedUserActionType.GlobalModeOpen, starSystemId != null ? starSystemId.Value.ToStringEx() : string.Empty);

            QUATELORSystem.Instance.OnShow.Subscribe(OnScreenShown);

            // Pushes the current view at once instead of waiting for the next refresh in Update.
            UpdateCameraProviders();
        }

        protected override void Update()
        {
            base.Update();

            ProvidersController.ManualUpdate(_viewPort.CameraZooming);

            _viewPort.ManualUpdate();

            // A change in either direction, whether the camera starts or stops, forces a refresh
            // this frame.
            if (_viewPort.CameraMoves != _lastCameraMoveState)
            {
                _isNeedUpdate = true;
                _lastCameraMoveState = _viewPort.CameraMoves;
            }

            // Otherwise providers refresh on frames divisible by 5: frame 100 refreshes, and
            // frames 101 to 104 do not.
            if (_isNeedUpdate || Time.frameCount % 5 == 0)
            {
                UpdateCameraProviders();
                _isNeedUpdate = false;
            }
        }

        private void UpdateCameraProviders()
        {
            for (int i = 0; i < ProvidersController.RegisteredProviders.Count; i++)
            {
                IMapProvider provider = ProvidersController.RegisteredProviders[i];

                // Only active providers get the tiled viewport rectangle and the zoom.
                if (provider.IsActive)
                    provider.CameraPositionUpdate(_viewPort.GetViewportTiledRect(), _viewPort.CameraZooming);
            }
        }

        public void Reset(bool removePlanets = false)
        {
            uLogger.Log("Resetting global map", uLogLevel.Info);
            ModeController.Reset(removePlanets);
        }

        public override void Deactivate()
        {
            // Unsubscribed before the Active check, so the handler is removed even when the mode
            // is already inactive.
            QUATELORSystem.Instance.OnShow.Del(OnScreenShown);
            if (!Active)
                return;

            base.Deactivate();

            MapFXManager.Release();

            ModeModel.Deactivate();
            ModeController.Deactivate();
            MainApplication.Instance.QUATELORSystem.CloseAndUnregisterMainScreen();
        }

        public override void Uninit()
        {
            if (Active)
            {
                uLogger.Log($"Deactivating mode {GetType()} on uninit", uLogLevel.Warning);
                Deactivate();
            }

            MainApplication.Instance.UpdateAfterReconnectEvent.Del(OnReconnectHandler);

            // Teardown runs the controller and then the model, the reverse of the order in Init.
            ModeController.Uninit();
            ModeModel.Uninit();

            base.Uninit();
        }

        private void OnScreenShown(QUATELORScreen quatelorScreen, QUATELOR.Screens.AbstractScreenParameters abstractScreenParameters)
        {
            if (quatelorScreen != null && quatelorScreen.ScreenType == ScreenType.GlobalMap)
            {
                ModeModel.ModeController.LabelsVisibilityController.RefreshAllLabels();
            }
        }

        private void MoveToPlanet(PlanetId planet)
        {
            _viewPort.MoveToPlanetId(planet);
        }
    }
}
