/*
 * Builds and owns the global map mode's controllers and drives their lifecycle. Init wires
 * components found on the model's screen and creates plain controllers. Activate and Deactivate
 * switch the visual parts on and off, Reconnect and Reset clear state, and Uninit tears everything
 * down. The public fields are set on the Unity object and must be filled before Init runs, since
 * Init calls into them. Most created controllers receive this instance and read its properties, so
 * Init must finish before they are used.
 */
using Client.UserGalaxy;
using Core;
using Core.Utilities.Other;
using Game.GlobalMode.Behaviour.Controllers.Providers;
using Game.GlobalMode.Helpers;
using Game.GlobalMode.Objects;
using Game.GlobalMode.Objects.Environment;
using Game.GlobalMode.Viewport;
using Game.GlobalMode.Visual.Fleets;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using System;
using UI.NScreens.NGlobalMapScreen;
using UnityEngine;

namespace Game.GlobalMode.Behaviour.Controllers
{
    public class ModeController : MonoBehaviour
    {
        public GlobalMapCameraViewport ViewportController;
        public Visual.MaterialsController.SharedMaterialsController SharedCommonMaterialsController;
        public Visual.MaterialsController.SharedMaterialsController SharedPlanetsMaterialsController;
        public GlobalMapEnvironment Environment;
        public Providers.Base.MapProvidersController ProvidersController;
        public FleetLineController FleetLineController;
        public FleetVisualController FleetVisualController;
        private GlobalMapModeGizmosDrawer _gizmosDrawer;
        private GlobalMapModeModel _model;
        public SolarsController SolarsController { get; private set; }
        public LabelsVisibilityController LabelsVisibilityController { get; private set; }
        public ClusterManager ClusterManager { get; private set; }
        public HabitableEntitiesController VisualsController { get; private set; }
        public BattlesController BattlesController { get; private set; }
        public QuadRequestsController RequestsController { get; private set; }
        public FlightsRequestsController FlightsRequestsController { get; private set; }
        public InputSignalsHandler InputHandler { get; private set; }
        public InputReceiver InputReceiver { get; private set; }
        public PopupController PopupController { get; private set; }


        /// <summary>
        /// Reads through Model, so it throws a NullReferenceException until Init has set the model.
        /// </summary>
        public GlobalMapObjects Objects => Model.Objects;

        /// <summary>
        /// False when Init received no gizmos drawer.
        /// </summary>
        public bool DrawQuads => _gizmosDrawer != null && _gizmosDrawer.DrawQuads;

        public GlobalMapModeModel Model => _model;

        public void Init(GlobalMapGameMode mode, GlobalMapModeModel modeModel, GlobalMapModeGizmosDrawer gizmosDrawer)
        {
            // The model is stored first because Objects reads through it, and BattlesController
            // below is handed Objects.
            _model = modeModel;
            // PopupController is set up before the viewport and input receiver because both of
            // them are handed it.
            PopupController = modeModel.Screen.GetComponent<PopupController>();
            PopupController.Init(this);
            ViewportController.Init(_model.MapCamera, _model.Mode.gameObject, PopupController);
            InputHandler = modeModel.Screen.GetComponent<InputSignalsHandler>();
            InputHandler.Init(this);
            InputReceiver = modeModel.Screen.GetComponent<InputReceiver>();
            InputReceiver.Init(PopupController, InputHandler, ViewportController);

            // Needs InputHandler to be fetched already, because its camera is passed in here next
            // to the map camera.
            ClusterManager = new ClusterManager(_model.MapCamera, InputHandler.Camera, modeModel.Mode.ProvidersParams.LabelRectParams);

            SolarsController = new SolarsController(this);
            VisualsController = new HabitableEntitiesController(this);
            LabelsVisibilityController = new LabelsVisibilityController(this);
            BattlesController = new BattlesController(Objects);
            RequestsController = new QuadRequestsController();
            FlightsRequestsController = new FlightsRequestsController();
            _gizmosDrawer = gizmosDrawer;

            // Initialisation of the shared subsystems runs last, after every controller property
            // above has been assigned.
            ProvidersController.Init(mode, mode.ProvidersParams);
            FleetLineController.Init(mode);
            VisualsController.Init();
            Environment.Init(ViewportController, SharedCommonMaterialsController);
            Objects.BatchController.Init(ViewportController, SharedCommonMaterialsController);
        }

        public void Activate()
        {
            FleetLineController.Activate();
            Environment.Activate();
            VisualsController.Activate();
            LabelsVisibilityController.Activate();
            ViewportController.Activate();
        }

        public void Deactivate()
        {
            // Labels go down before visuals, and fleet lines go last, which is the reverse of
            // their order in Activate. Environment and the viewport are left active.
            LabelsVisibilityController.Deactivate();
            VisualsController.Deactivate();
            // Turns off the application-wide FleetVisualController, not this component's own
            // field, and skips it when that is null. The call is wrapped in SafeInvokers.Safe.
            SafeInvokers.Safe(() =>
            {
                if (MainApplication.Instance.FleetVisualController != null)
                {
                    MainApplication.Instance.FleetVisualController.Deactivate();
                }
            });
            FleetLineController.Deactivate();
        }

        public void Reconnect()
        {
            // Pending flight requests and drawn lines are cleared before flights are reloaded. The
            // line controller is marked dirty so it redraws from the reloaded data.
            FlightsRequestsController.Reset();
            FleetLineController.ClearAllLines();
            FleetLineController.IsDirty = true;
            FlightsRequestsController.ReLoadFlights();
        }

        public void Reset(bool removePlanets)
        {
            ProvidersController.Reset();
            // With removePlanets true, every habitable visual is removed; otherwise only entries
            // whose galaxy entity is an NpcStation go.
            VisualsController.RemoveEntitiesWhere(x => removePlanets || x.Value.GalaxyEntity is NpcStation);
            LabelsVisibilityController.RemoveAllLabels();
            RequestsController.Reset();
            FlightsRequestsController.Reset();
            FleetLineController.ClearAllLines();
        }

        public void Uninit()
        {
            // Tears down every subsystem, except that SolarsController only has its entities
            // removed.
            PopupController.Uninit();
            ViewportController.Uninit();
            ProvidersController.Uninit();
            Environment.Uninit();
            FleetLineController.Uninit();
            SolarsController.RemoveAllEntities();
            VisualsController.Uninit();
            RequestsController.Uninit();
            FlightsRequestsController.Uninit();
            LabelsVisibilityController.Uninit();
        }
    }
}
