/*
 * Draws one flight on the galaxy map as a line between two planets, with an icon and an optional
 * ship formation moving along it. Init works out the endpoints and timing, colours, colliders and
 * formation, then SetupLine places the object and has the parent FleetLineGroup rebuild its mesh,
 * ActivateZoom hooks up the zoom components, and UpdateState sets the first position. Each frame,
 * unless the line is selected, Update calls UpdateState, which moves the icon by elapsed time,
 * re-runs Init when the flight's status changes, and calls Uninit once the flight is gone or over.
 * Uninit runs at most once: it queues the formation's removal on the main application queue and
 * hands the line to the controller for destruction.
 */
using System;
using Client.Base;
using Client.Helpers;
using Core;
using Core.Queue;
using Core.Utilities.Other;
using Game.GlobalMode.Behaviour.Controllers;
using Game.GlobalMode.Helpers;
using Game.GlobalMode.Viewport;
using Game.GlobalMode.Visual.Miscellaneous;
using Game.GlobalMode.Visual.ZoomVisuals;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.NScreens.NFleetSendScreen;
using UnityEngine;

namespace Game.GlobalMode.Visual.Fleets
{
    public class FleetLine : MonoBehaviour
    {
        private const float MaxSpeed = 8;

        [SerializeField] private BoxCollider _lineCollider;
        [SerializeField] private BoxCollider _iconCollider;

        [HideInInspector] public Vector3 Start;
        [HideInInspector] public Vector3 End;
        /// <summary>
        /// Double-precision copies of Start and End minus Start, filled by SetupLine and used by
        /// UpdateFleetPosition to interpolate.
        /// </summary>
        [HideInInspector] public Vector3D Start3D;
        [HideInInspector] public Vector3D StartEndDiff3D;
        public ZoomFade ZoomFade;
        public ZoomScale ZoomScale;
        public BoxCollider boxCollider;
        /// <summary>
        /// Fraction of the trip completed, from 0 at Start to 1 at End; UpdateFleetPosition clamps
        /// it to that range.
        /// </summary>
        [Range(0, 1)] [HideInInspector] public double FleetPosition;
        public Color Color;
        public Color ColorStart, ColorEnd, ColorIcon;
        public MeshRenderer[] iconRenderers = new MeshRenderer[0];
        public MeshRenderer iconMesh;
        public Transform FleetIcon;
        [HideInInspector] public Vector3 dir, dirLeft, dirRight;
        [HideInInspector] public float Speed;
        [HideInInspector] public float Scale = 1f;
        [HideInInspector] public float distance;
        [HideInInspector] public float BorderStartWidth;
        [HideInInspector] public float BorderEndWidth;
        [HideInInspector] public IFlight Flight;

        /// <summary>
        /// Set from outside and read only here: SetupLine takes collider scales from it,
        /// UpdateState reports re-inits to it, and Uninit hands the line to it for destruction.
        /// </summary>
        public FleetLineController Controller { private get; set; }

        public Vector3 FleetWorldPosition { get; private set; }

        /// <summary>
        /// Planet endpoints in travel order. For a fleet going home they are target then home, not
        /// home then target.
        /// </summary>
        private PlanetId _startPosition;
        private PlanetId _endPosition;

        /// <summary>
        /// Status captured by the last Init; UpdateState compares it with the live Flight.Status to
        /// detect a change.
        /// </summary>
        private FlightStatusType _status;

        private FleetLineGroup _fleetLineGroup;
        /// <summary>
        /// Found lazily on the parent transform, so the line must sit under an object that has a
        /// FleetLineGroup.
        /// </summary>
        private FleetLineGroup FleetLineGroup =>
            _fleetLineGroup ?? (_fleetLineGroup = transform.parent.GetComponent<FleetLineGroup>());

        private FleetLineGroupType _fleetLineGroupType;
        public FleetLineGroupType FleetLineGroupType => _fleetLineGroupType;

        /// <summary>
        /// Trip window used for positioning. For a Done flight both ends are set to the current
        /// time, giving a zero-length window.
        /// </summary>
        private DateTime _flightStartTime;
        private DateTime _flightEndTime;

        /// <summary>
        /// The getter has a side effect: when no controller is assigned, it destroys this game
        /// object and reports true.
        /// </summary>
        public bool IsNullConctroller
        {
            get
            {
                if (Controller == null)
                {
                    Destroy(gameObject);
                    return true;
                }

                return false;
            }
        }

        private Ray? _fleetLineRay;

        /// <summary>
        /// Built once on first access from Start and the direction towards End, then returned from
        /// the cache on later reads.
        /// </summary>
        public Ray FleetLineRay
        {
            get
            {
                if (!_fleetLineRay.HasValue)
                {
                    _fleetLineRay = new Ray(Start, (End - Start).normalized); 
                }

                return _fleetLineRay.Value;
            }
        }

        /// <summary>
        /// True while the line is selected. Update then skips UpdateState, so the icon stops moving
        /// and no teardown or re-init happens.
        /// </summary>
        private bool _isFocused;

        /// <summary>
        /// Reciprocal of the trip length in ticks, so position = elapsed ticks * this. For a 600 s
        /// trip (6e9 ticks), 150 s elapsed gives 1.5e9 / 6e9 = 0.25. A zero-length window makes
        /// this double infinity, but the position is only computed for moving statuses.
        /// </summary>
        private double _flightLengthMultiplierPrecalculation;

        private FleetVisualShipFormation _fleetVisualShipFormation;

        /// <summary>
        /// UpdateState can call this again on the same line after a status change, so every step
        /// has to work on a line that is already set up, including one that already has a
        /// formation.
        /// </summary>
        public void Init(IFlight flight, FleetLineGroupType fleetLineGroupType, float borderStartWidth, float borderEndWidth, float scale = 1)
        {
            Flight = flight;
            if (Flight.Status != FlightStatusType.Done)
            {
                _flightStartTime = Flight.TimeFlightStarted;
                _flightEndTime = Flight.TimeFlightEnded;
            }
            else
            {
                _flightStartTime = SharedTime.Instance.Now;
                _flightEndTime = SharedTime.Instance.Now;
            }

            // The subtraction is in ticks and the division is in double, so a zero duration gives
            // infinity rather than throwing.
            _flightLengthMultiplierPrecalculation = 1.0d / (_flightEndTime - _flightStartTime).Ticks;

            _status = Flight.Status;

            _fleetLineGroupType = fleetLineGroupType;
            ConfigureColors(fleetLineGroupType);

            FleetIcon.localRotation = Quaternion.LookRotation(Vector3.up, Vector3.forward);

            // A fleet on its way home travels from its target back home, so the endpoints are
            // swapped.
            if (_status == FlightStatusType.ToHome)
            {
                _startPosition = flight.TargetPlanetId;
                _endPosition = flight.HomePlanetId;
            }
            else if (_status != FlightStatusType.ToHome)
            {
                _startPosition = Flight.HomePlanetId;
                _endPosition = Flight.TargetPlanetId;
            }

            // Only one collider is active at a time: unimportant enemy fleets are picked through
            // their icon, and all other fleets through the line.
            _lineCollider.enabled = fleetLineGroupType != FleetLineGroupType.EnemyUnimportant;
            _iconCollider.enabled = fleetLineGroupType == FleetLineGroupType.EnemyUnimportant;

            Start = GlobalMapModeHelper.GetWorldPosition(_startPosition);
            End = GlobalMapModeHelper.GetWorldPosition(_endPosition);
            // Visual speed is ten times the world distance per second of flight, capped by
            // MaxSpeed.
            float speed = 10 * (End - Start).magnitude / (float)(_flightEndTime - _flightStartTime).TotalSeconds;
            speed = Mathf.Min(speed, MaxSpeed);

            // Finds the visual controller in the scene and stores it on the application when none
            // has been registered yet.
            if (MainApplication.Instance.FleetVisualController == null)
            {
                MainApplication.Instance.FleetVisualController = FindObjectOfType<FleetVisualController>();
            }
            
            // A formation that has already been destroyed is dropped without being passed to
            // RemoveFormation.
            if (_fleetVisualShipFormation != null && _fleetVisualShipFormation.IsDestroyed)
            {
                _fleetVisualShipFormation = null;
            }
            
            // On a re-init the previous formation is removed before a new one may be created, so a
            // line never keeps two.
            if (_fleetVisualShipFormation != null)
            {
                var ctrl = MainApplication.Instance.FleetVisualController;
                ctrl.RemoveFormation(_fleetVisualShipFormation);
                _fleetVisualShipFormation = null;
            }
            
            // Only real flights that are moving towards the target or home get a 3D formation;
            // fake flights and other statuses show only the line.
            bool shouldActivateVisual = !(flight is FlightFakeProvider.FakeFlight) &&
                                        (flight.Status == FlightStatusType.ToHome ||
                                         flight.Status == FlightStatusType.ToTarget);
            if (shouldActivateVisual)
            {
                if (uSubLog.FleetVisual.CanSendLog())
                {
                    uSubLog.FleetVisual.Log(
                        "Creating fleets formation for flight with id "
                        + flight.Id
                        + " to ["+ flight.TargetPlanetId+ "] on mission "
                        + flight.Mission
                        + " Fake: " + flight.Fake
                    );    
                }

                // Both espionage missions get a probe, and every other mission gets a full
                // formation built from the flight. Either call may return null, which the next
                // check handles.
                _fleetVisualShipFormation = flight.Mission == FlightMissionType.GeneralEspionage || 
                                            flight.Mission == FlightMissionType.FleetEspionage
                    ? MainApplication.Instance.FleetVisualController.AddProbe(
                        Start,
                        (End - Start).normalized
                    )
                    : MainApplication.Instance.FleetVisualController.AddFormation(
                        flight,
                        Start,
                        (End - Start).normalized
                    );

                if (_fleetVisualShipFormation != null)
                {
                    _fleetVisualShipFormation.UpdateVisuals(true);

                    // Uses the flight's own start time: a flight that started no more than 1.5
                    // seconds ago plays the appear animation, and an older one is shown at full
                    // scale at once.
                    bool playAppearAnimation = 
                        (SharedTime.Instance.Now - flight.TimeFlightStarted).TotalSeconds <= 1.5;

                    if (playAppearAnimation)
                    {
                        _fleetVisualShipFormation.PlayAppearAnimation(null, null);
                    }
                    else
                    {
                        _fleetVisualShipFormation.SetScale(1.0f, 1.0f);
                    }
                    
                    // Links the formation back to this line and its flight.
                    _fleetVisualShipFormation.AddParent(this, Flight);
                }
            }

            // Passes the colour fields that ConfigureColors has just set, so the colours follow
            // the group type.
            SetupLine(
                Start, End, 
                speed,
                Color,ColorStart, ColorEnd, ColorIcon,
                borderStartWidth, borderEndWidth, 
                scale
            );
            
            ActivateZoom();

            UpdateState();
        }

        /// <summary>
        /// Set by the first Uninit so that later calls return at once. Init does not clear it.
        /// </summary>
        private bool _uninited;

        private void SetupLine(
            Vector3 start, Vector3 end, 
            float speed, 
            Color color, Color startColor, Color endColor, Color iconColor,
            float borderStartWidth = 0.3f, float borderEndWidth = 0.3f, 
            float scale = 1)
        {
            // Kept in double precision for interpolation along long lines.
            Start3D = new Vector3D(start);
            StartEndDiff3D = new Vector3D(end - start);

            Start = start;
            End = end;
            Color = color;

            ColorStart = startColor;
            ColorEnd = endColor;

            foreach (var iconRenderer in iconRenderers)
            {
                // Sets the icon colour on each renderer's own material; Uninit later destroys
                // these objects together with their materials.
                iconRenderer.material.SetColor("_Color", iconColor);
            }

            BorderStartWidth = borderStartWidth;
            BorderEndWidth = borderEndWidth;

            Scale = scale;
            Speed = speed;

            // The parent group rebuilds its combined mesh after this line's endpoints, colours,
            // widths and scale have changed.
            FleetLineGroup.ReconstructMesh();

            float dist = Vector3.Distance(start, end);
            // The collider's width comes from the controller's scales and the line scale, its
            // height is a thin 0.02, and its depth is the full line length.
            boxCollider.size = new Vector3(Controller.ColliderScale * 2 * scale * Controller.GlobalLinesScale, 0.02f, dist);
            Vector3 lineDir = (end - start).normalized;
            // Puts the object at the midpoint with its forward axis along the line, so the centred
            // box covers the whole segment. For example, a line from (0,0,0) to (10,0,0) gives
            // position (5,0,0) and a collider depth of 10.
            transform.position = start + lineDir * (dist / 2); 
            transform.rotation = Quaternion.LookRotation(
                lineDir,
                new Vector3(0, 0, 1)
            );
        }

        /// <summary>
        /// Initializes and activates the optional ZoomFade and ZoomScale against the global map's
        /// viewport, and also hands ZoomFade the shared materials controller.
        /// </summary>
        private void ActivateZoom()
        {
            ModeController modeController =
                MainApplication.Instance.GetGameMode<GlobalMapGameMode>().ModeController;

            if (ZoomFade != null)
            {
                ZoomFade.Init(modeController.ViewportController,
                    modeController.SharedCommonMaterialsController, false);
                ZoomFade.Activate();
            }

            // Without a ZoomScale the method ends here. Otherwise both components are initialized
            // again from the same mode controller.
            if (ZoomScale == null)
            {
                return;
            }
                ZoomScale.Init(modeController.ViewportController);
                ZoomScale.Activate();
                
            var globalMapGameMode = MainApplication.Instance.GetGameMode<GlobalMapGameMode>();
            GlobalMapCameraViewport viewportController = globalMapGameMode.ModeController.ViewportController;
            Visual.MaterialsController.SharedMaterialsController sharedMaterialsController =
                globalMapGameMode.ModeController.SharedCommonMaterialsController;
                
            ZoomFade.Init(viewportController, sharedMaterialsController,false);
            ZoomScale.Init(viewportController);
            
        }

        /// <summary>
        /// Clamps the fraction to [0, 1], for example 1.3 becomes 1, and does nothing if it is
        /// unchanged. Otherwise it moves the icon and the formation to the interpolated world
        /// point.
        /// </summary>
        public void UpdateFleetPosition(double newFleetPosition)
        {
            if (newFleetPosition < 0)
            {
                newFleetPosition = 0;
            }

            if (newFleetPosition > 1)
            {
                newFleetPosition = 1;
            }

            if (FleetPosition.Equals(newFleetPosition))
            {
                return;
            }

            FleetPosition = newFleetPosition;

            // Linear interpolation in double precision: Start + (End - Start) * fraction.
            var pos = Start3D + (StartEndDiff3D * FleetPosition);

            FleetWorldPosition = pos.ToVector3();

            FleetIcon.position = FleetWorldPosition;
            
            if (_fleetVisualShipFormation != null)
            {
                _fleetVisualShipFormation.Position = FleetWorldPosition;
            }
        }

        /// <summary>
        /// Decides each frame whether the line should live. It tears the line down when the flight
        /// vanishes or ends, moves it while it flies, and rebuilds it when the status changes.
        /// </summary>
        public void UpdateState()
        {
            User user = GameClient.Instance.User;
            Client.Wrappers.ClientFlightsStore flightsStore = GameClient.Instance.FlightsStore;

            // A real flight entity keeps its line only while it is still in the user's flight
            // list.
            if (Flight is Flight flightEntity)
            {
                if (!user.Flights.Flights.Contains(flightEntity))
                {
                    Uninit();
                    return;
                }
            }
            else
            {
                var fakeFlight = Flight as FlightFakeProvider.FakeFlight;
                // Because && binds tighter than ||, any other flight is removed when it is unknown
                // to the galaxy store and is not a shown fake, or when its end time has passed.
                if (!flightsStore.IsKnownGalaxyFlight(Flight) && (fakeFlight == null || !fakeFlight.Shown) ||
                    _flightEndTime <= SharedTime.Instance.Now)
                {
                    Uninit();
                    return;
                }
            }

            // Only flights heading to the target or home advance; elapsed ticks times the
            // precomputed reciprocal gives the trip fraction.
            if (_status == FlightStatusType.ToHome || _status == FlightStatusType.ToTarget)
            {
                double newFleetPosition = (SharedTime.Instance.Now - _flightStartTime).Ticks 
                    * _flightLengthMultiplierPrecalculation;
                UpdateFleetPosition(newFleetPosition);
            }

            // An unchanged status needs no further work.
            if (_status == Flight.Status)
            {
                return;
            }

            // A change away from Initial, or a turn homeward on a Recall mission, removes the line
            // instead of rebuilding it.
            if (_status == FlightStatusType.Initial ||
                (Flight.Status == FlightStatusType.ToHome && Flight.Mission == FlightMissionType.Recall))
            {
                Uninit();
                return;
            }

            if (_flightEndTime <= SharedTime.Instance.Now)
            {
                Uninit();
                return;
            }

            // Rebuilds with the new status, reusing the stored group type, border widths and
            // scale, then tells the controller the line changed.
            Init(Flight, _fleetLineGroupType, BorderStartWidth, BorderEndWidth, Scale);
            Controller.OnFleetLineUpdated(this);
        }

        private void Update()
        {
            if (_isFocused)
            {
                return;
            }

            UpdateState();
        }

        /// <summary>
        /// Unity's overloaded equality makes this == null true for an already destroyed object. The
        /// check on the application instance skips cleanup when it is gone.
        /// </summary>
        void OnDestroy()
        {
            if (this == null)
            {
                return;
            }

            if (MainApplication.Instance == null)
            {
                return;
            }

            SafeInvokers.Safe(() =>
            {
                // Passes true so that Uninit logs a forced destroy of the formation; the call is
                // wrapped in SafeInvokers.Safe.
                Uninit(true);
            });
        }

        /// <summary>
        /// Setting focus stops Update from advancing the line; the colours are then reapplied and
        /// the group mesh rebuilt.
        /// </summary>
        public void OnSelected()
        {
            _isFocused = true;
            ConfigureColors(_fleetLineGroupType);
            FleetLineGroup.ReconstructMesh();
        }

        public void OnDeselected()
        {
            _isFocused = false;
            ConfigureColors(_fleetLineGroupType);
            FleetLineGroup.ReconstructMesh();
        }

        /// <summary>
        /// Runs once per line. It schedules the formation's removal, undoes the zoom and icon
        /// setup, and asks the controller to destroy the line.
        /// </summary>
        public void Uninit(bool onDestroy = false)
        {
            if (_uninited)
            {
                return;
            }

            _uninited = true;
            if (_fleetVisualShipFormation != null)
            {
                if (onDestroy && uSubLog.FleetVisual.CanSendLog(level: uLogLevel.INFO))
                {
                    uSubLog.FleetVisual.Log(
                        "Force destroying fleetLine formation " + _fleetVisualShipFormation.Id);
                }
                
                // A local copy for the queued lambdas, because the field is set to null below
                // before they run.
                FleetVisualShipFormation formation = _fleetVisualShipFormation;

                // Recorded only for Colonize missions, so the target planet's info can be
                // requested after the formation is removed.
                PlanetId? targetPlanetId = default;
                if (Flight != null && (Flight.Mission == FlightMissionType.Colonize))
                {
                    targetPlanetId = Flight.TargetPlanetId;
                }
                
                var mainApp = MainApplication.Instance;
                var mainQueue = mainApp.Queue;
                mainQueue.Enqueue("FleetLine", callback =>
                {
                    // The queue callback is invoked right after starting the disappear animation;
                    // the result handler is empty and is not waited on.
                    formation.PlayDisppearAnimation(result =>
                    {
                    }, null);
                    callback();
                });
                mainQueue.Enqueue("FleetLine", callback =>
                {
                    // The queue callback is invoked before the removal, and the removal itself
                    // runs inside SafeInvokers.Safe.
                    callback();

                    SafeInvokers.Safe(() =>
                    {
                        if (MainApplication.Instance.FleetVisualController != null && formation != null)
                        {
                            MainApplication.Instance.FleetVisualController.RemoveFormation(formation);
                        }
                    });
                }, null, 10, 5);
                
                mainQueue.Enqueue("FleetLine", callback =>
                {
                    callback();

                    // Only set for Colonize missions; the request is made only when a client with
                    // a commander exists, and its result is ignored.
                    if (targetPlanetId != null)
                    {
                        GameClientController client = GameClient.Instance;
                        if (client?.Commander != null)
                        {
                            client.GalaxyLoader.GetPlanetInfoCommand(targetPlanetId.Value, result => { });
                        }
                    }
                }, null, 10, 2);
                _fleetVisualShipFormation = null;
            }

            // Unhooks the zoom components, hides the icon and destroys the icon renderer objects
            // before handing the line to the controller.
            if (ZoomFade != null)
            {
                ZoomFade.Uninit();
            }

            if (ZoomScale != null)
            {
                ZoomScale.Uninit();
            }

            if (FleetIcon != null)
            {
                FleetIcon.gameObject.SetActive(false);
            }

            foreach (var iconRenderer in iconRenderers)
            {
                iconRenderer.gameObject.DestroyWithMaterials();
            }

            if (Controller != null)
            {
                Controller.DestroyFleetLine(this);
            }
        }

        /// <summary>
        /// Sets all four colours from the group type. Unimportant enemies get the NULL colour code
        /// for the line and gray for the icon, and any type not listed falls back to blue.
        /// </summary>
        private void ConfigureColors(FleetLineGroupType fleetLineGroupType)
        {
            switch (fleetLineGroupType)
            {
                case FleetLineGroupType.Player:
                    ColorStart = QUATELOR.Common.Helpers.NConstants.NColoursHelper.Colour(
                        QUATELOR.Common.Helpers.NConstants.ColourCode.MapPlayer);
                    Color = QUATELOR.Common.Helpers.NConstants.NColoursHelper.Colour(
                        QUATELOR.Common.Helpers.NConstants.ColourCode.MapPlayer);
                    ColorEnd = QUATELOR.Common.Helpers.NConstants.NColoursHelper.Colour(
                        QUATELOR.Common.Helpers.NConstants.ColourCode.MapPlayer);
                    ColorIcon = QUATELOR.Common.Helpers.NConstants.NColoursHelper.Colour(
                        QUATELOR.Common.Helpers.NConstants.ColourCode.MapPlayer);
                    break;

                case FleetLineGroupType.Enemy:
                    ColorStart = QUATELOR.Common.Helpers.NConstants.NColoursHelper.Colour(
                        QUATELOR.Common.Helpers.NConstants.ColourCode.MapEnemy);
                    Color = QUATELOR.Common.Helpers.NConstants.NColoursHelper.Colour(
                        QUATELOR.Common.Helpers.NConstants.ColourCode.MapEnemy);
                    ColorEnd = QUATELOR.Common.Helpers.NConstants.NColoursHelper.Colour(
                        QUATELOR.Common.Helpers.NConstants.ColourCode.MapEnemy);
                    ColorIcon = QUATELOR.Common.Helpers.NConstants.NColoursHelper.Colour(
                        QUATELOR.Common.Helpers.NConstants.ColourCode.MapEnemy);
                    break;

                case FleetLineGroupType.EnemyUnimportant:
                    ColorStart = QUATELOR.Common.Helpers.NConstants.NColoursHelper.Colour(
                        QUATELOR.Common.Helpers.NConstants.ColourCode.NULL);
                    Color = QUATELOR.Common.Helpers.NConstants.NColoursHelper.Colour(
                        QUATELOR.Common.Helpers.NConstants.ColourCode.NULL);
                    ColorEnd = QUATELOR.Common.Helpers.NConstants.NColoursHelper.Colour(
                        QUATELOR.Common.Helpers.NConstants.ColourCode.NULL);
                    ColorIcon = QUATELOR.Common.Helpers.NConstants.NColoursHelper.Colour(
                        QUATELOR.Common.Helpers.NConstants.ColourCode.UIGray);
                    break;

                case FleetLineGroupType.Ally:
                    ColorStart = QUATELOR.Common.Helpers.NConstants.NColoursHelper.Colour(
                        QUATELOR.Common.Helpers.NConstants.ColourCode.MapAlly);
                    Color = QUATELOR.Common.Helpers.NConstants.NColoursHelper.Colour(
                        QUATELOR.Common.Helpers.NConstants.ColourCode.MapAlly);
                    ColorEnd = QUATELOR.Common.Helpers.NConstants.NColoursHelper.Colour(
                        QUATELOR.Common.Helpers.NConstants.ColourCode.MapAlly);
                    ColorIcon = QUATELOR.Common.Helpers.NConstants.NColoursHelper.Colour(
                        QUATELOR.Common.Helpers.NConstants.ColourCode.MapAlly);
                    break;

                default:
                    ColorStart = QUATELOR.Common.Helpers.NConstants.NColoursHelper.Colour(
                        QUATELOR.Common.Helpers.NConstants.ColourCode.UIBlue);
                    Color = QUATELOR.Common.Helpers.NConstants.NColoursHelper.Colour(
                        QUATELOR.Common.Helpers.NConstants.ColourCode.UIBlue);
                    ColorEnd = QUATELOR.Common.Helpers.NConstants.NColoursHelper.Colour(
                        QUATELOR.Common.Helpers.NConstants.ColourCode.UIBlue);
                    ColorIcon = QUATELOR.Common.Helpers.NConstants.NColoursHelper.Colour(
                        QUATELOR.Common.Helpers.NConstants.ColourCode.UIBlue);
                    break;
            }
        }
    }
}
