/*
 * Keeps the global map's fleet lines in step with the flight data. Init binds the child
 * FleetLineGroup objects, and each group draws its lines as one combined mesh. Activate subscribes
 * to flight removals and runs a first pass. UpdateFleetLines picks flights that have no line yet,
 * in priority order and under an optional cap, and queues their creation; Update then runs one
 * queued creation per frame. Each created FleetLine is registered both in _allFleetLines and in
 * its group's FleetLines, and removals go through the group's FleetLinesToRemove queue so the
 * group drops the line and rebuilds its mesh on its own Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Base;
using Client.Helpers;
using Client.Wrappers;
using Core.ErrorHandling;
using Game.GlobalMode.Viewport;
using SA.Common;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Utilities;
using UI.NScreens.NFleetSendScreen;
using static UI.NScreens.NFleetSendScreen.FlightFakeProvider;
using UnityEngine;

namespace Game.GlobalMode.Visual.Fleets {
    public class FleetLineController : MonoBehaviour {
        /// <summary>
        /// Static and checked at the start of UpdateFleetLines: when set, every line is cleared
        /// before the new pass and the flag is reset.
        /// </summary>
        public static bool isNeedDestroyFleetLines;

        /// <summary>
        /// Multiplied by each group's LinesScale to give the half-width factor of its lines; a
        /// group applies a change only after it holds for two of its updates.
        /// </summary>
        public float GlobalLinesScale = 1;
        /// <summary>
        /// Scales the shader _Speed each group sets, which is (1 − line scale) × this value.
        /// </summary>
        public float GlobalLinesSpeedMultiplier = 1;
        public float ColliderScale = 1.5f;
        public bool DisableFleetLines;

        /// <summary>
        /// Static, so every controller shares it: while true, the next Update reruns
        /// UpdateFleetLines. Uninit and Deactivate set it so that a later activation repopulates
        /// the lines.
        /// </summary>
        public static bool IsDirty = true;

        private List<FleetLine> _allFleetLines = new List<FleetLine>();
        private List<FleetLineGroup> _fleetLineGroup = new List<FleetLineGroup>();
        /// <summary>
        /// Deferred creations filled by UpdateFleetLines; Update runs and removes the first one
        /// each frame, so a large batch appears over several frames.
        /// </summary>
        private List<Action> _createFleetLine = new List<Action>();

        [SerializeField]
        private float _textureSwitchStart = 0.1f; // For _NearFarSwitch texture interpolation 
        [SerializeField]
        private float _textureSwitchEnd = 0.12f; // For _NearFarSwitch texture interpolation

        /// <summary>
        /// Zoom last used for the materials; it starts at 0, so the first Update with a nonzero
        /// zoom runs UpdateMaterials.
        /// </summary>
        private float _cachedCameraNormalizedZ;
        private Material[] _fleetLineGroupMat;
        /// <summary>
        /// Cap on the line count used when adding flights from the other sources in
        /// UpdateFleetLines; zero or negative means no cap.
        /// </summary>
        private int _limit = -1;
        /// <summary>
        /// Value last pushed to the groups' _NearFarSwitch. It starts at 1, so nothing is pushed
        /// until the zoom first drops below the switch.
        /// </summary>
        private float _nearFarSwitch = 1f;

        private GlobalMapGameMode _globalMapGameMode;

        /// <summary>
        /// Template FleetLine loaded once from resources and kept inactive; every line is a clone
        /// of it.
        /// </summary>
        private FleetLine cacheFleetLine;

        private GlobalMapCameraViewport GlobalMapCameraViewport => _globalMapGameMode != null
            ? _globalMapGameMode.ModeModel.GlobalMapCameraViewport
            : null;

        /// <summary>
        /// Each child transform must carry a FleetLineGroup and a Renderer, and
        /// _fleetLineGroupMat[i] matches child i. Reading Renderer.material gives each renderer its
        /// own material instance. The groups are initialised only after all of them are collected,
        /// and each group looks up this controller on its parent.
        /// </summary>
        public void Init(GlobalMapGameMode globalMapGameMode) {
            _globalMapGameMode = globalMapGameMode;
            if (_allFleetLines == null) {
                _allFleetLines = new List<FleetLine>();
            }

            if (_fleetLineGroup == null) {
                _fleetLineGroup = new List<FleetLineGroup>();
            }

            _fleetLineGroupMat = new Material[transform.childCount];
            for (var i = 0; i < transform.childCount; i++) {
                var child = transform.GetChild(i);
                _fleetLineGroup.Add(child.GetComponent<FleetLineGroup>());
                _fleetLineGroupMat[i] = child.GetComponent<Renderer>().material;
            }

            foreach (var fleetLineGroup in _fleetLineGroup) {
                fleetLineGroup.Init();
            }
        }

        public void Uninit() {
            ClearAllLines();
            IsDirty = true;
            _globalMapGameMode = null;
        }

        /// <summary>
        /// The EnemyUnimportant group's mesh cap is set to −1, so its mesh draws all its lines,
        /// before the first pass. IsDirty is cleared because that pass has just run.
        /// </summary>
        public void Activate() {
            GameClient.Instance.FlightsStore.Removed += OnRemovedFromStore;

            SetLimit(FleetLineGroupType.EnemyUnimportant);

            UpdateFleetLines();
            IsDirty = false;
        }

        /// <summary>
        /// Removed entries that are not an IFlight become null here and are ignored by Remove.
        /// </summary>
        private void OnRemovedFromStore(IFlightBasicInfo flightBasicInfo) {
            Remove(flightBasicInfo as IFlight);
        }

        public void Deactivate() {
            GameClient.Instance.FlightsStore.Removed -= OnRemovedFromStore;

            ClearAllLines();
            IsDirty = true;
        }

        public void UpdateFleetLines() {
            if (isNeedDestroyFleetLines) {
                ClearAllLines();
                isNeedDestroyFleetLines = false;
            }

            // With lines disabled, an empty exclusion list removes every line in the
            // EnemyUnimportant group; lines in other groups stay.
            if (DisableFleetLines) {
                //we clean is safely in case we are updating inside our home system
                IEnumerable<IFlight> empty = new List<IFlight>();
                ClearForeignUnimportantFlights(empty.ToList());
                return;
            }

            var gameClient = GameClient.Instance;
            var user = gameClient.User;
            var flightStore = gameClient.FlightsStore;
            var flights = user.Flights.Flights;
            // The user's own flights come first and are not counted against _limit.
            var filteredFlights = new List<IFlight>();
            foreach (var f in flights.Where(IsNewFlight)) {
                filteredFlights.Add(f);
            }

            // Budget for the other sources. For example, _limit 10 with 4 existing lines leaves 6.
            // Each GetFilteredFlights call lowers it through ref, so the earlier sources take
            // priority: foreign attacks, then corporation attacks, then corporation flights, then
            // other foreign flights.
            var left = _limit > 0
                ? _limit - _allFleetLines.Count
                : int.MaxValue;
            if (left > 0) {
                filteredFlights.AddRange(GetFilteredFlights(flightStore.ForeignAttackFlights, ref left, filteredFlights));
            }

            if (left > 0 && user.Corporations.InCorporation) {
                filteredFlights.AddRange(
                    GetFilteredFlights(flightStore.GetCorporationForeignAttackFlights(), ref left, filteredFlights)
                );
            }

            if (left > 0 && user.Corporations.InCorporation) {
                filteredFlights.AddRange(GetFilteredFlights(flightStore.GetCorporationFlights(), ref left, filteredFlights));
            }

            if (left > 0) {
                filteredFlights.AddRange(
                    GetFilteredFlights(flightStore.GetForeignFlights()
                            .OfType<IFlight>(),
                        ref left,
                        filteredFlights)
                );
            }

            // Creation is only queued here. A duplicate that slips through is rejected later by
            // the FlightEquals check in CreateFlightRepresentation.
            foreach (var flight in filteredFlights) {
                _createFleetLine.Add(() => { CreateFlightRepresentation(flight); });
            }
        }

        public FleetLine GetLineByFlight(IFlight flight) {
            return _allFleetLines.FirstOrDefault(x => FlightHelper.FlightEquals(x.Flight, flight));
        }

        /// <summary>
        /// Returns the flights from one source that pass IsNewFlight and are not already in
        /// filtered, and stops once left reaches zero. Each accepted flight lowers the caller's
        /// left by one. filtered is only read, so the caller appends the result itself.
        /// </summary>
        private List<IFlight> GetFilteredFlights(
            IEnumerable<IFlight> flights,
            ref int left,
            List<IFlight> filtered) {
            var local = new List<IFlight>();
            if (left <= 0) {
                return local;
            }

            foreach (var flight in flights) {
                if (left <= 0) {
                    break;
                }

                if (!IsNewFlight(flight)
                    || filtered.Any(x => FlightHelper.FlightEquals(x, flight))) {
                    continue;
                }

                left--;
                local.Add(flight);
            }

            return local;
        }

        /// <summary>
        /// Builds the line at once instead of queuing it, so it shows in the same frame.
        /// </summary>
        public void CreateFakeFlightFleetLine(FlightFakeProvider.FakeFlight fakeFlight) {
            CreateFlightRepresentation(fakeFlight);
        }

        /// <summary>
        /// Returns false when lines are disabled or a line with an equal flight already exists. It
        /// returns true once creation was attempted, so true does not mean the line's Init
        /// succeeded, since CreateFleetLine can still fail and log.
        /// </summary>
        public bool CreateFlightRepresentation(IFlight flight) {
            if (DisableFleetLines) {
                return false;
            }

            if (_allFleetLines == null) {
                _allFleetLines = new List<FleetLine>();
            }

            if (_allFleetLines.Any(x => FlightHelper.FlightEquals(x.Flight, flight))) {
                return false;
            }

            var fleetLineGroupType = FleetLineHelper.GetLineType(flight);
            CreateFleetLine(flight, fleetLineGroupType, .15f, .15f);
            return true;
        }

        /// <summary>
        /// A child group of that type must exist, because Find's result is used without a null
        /// check.
        /// </summary>
        public void ToggleVisibility(FleetLineGroupType fleetLineGroupType, bool isVisible) {
            _fleetLineGroup.Find(q => q.FleetLineGroupType == fleetLineGroupType).gameObject.SetActive(isVisible);
        }

        /// <summary>
        /// Sets how many of a group's lines its mesh draws, where −1 draws all; the group rebuilds
        /// its mesh at once.
        /// </summary>
        public void SetLimit(FleetLineGroupType fleetLineGroupType, int limit = -1) {
            _fleetLineGroup.Find(q => q.FleetLineGroupType == fleetLineGroupType).SetLimit(limit);
        }

        /// <summary>
        /// Controller-wide cap read by UpdateFleetLines; lines already shown are not removed.
        /// </summary>
        public void SetLimit(int limit = -1) {
            _limit = limit;
        }

        /// <summary>
        /// Unity defers Destroy to the end of the frame. The mesh is rebuilt from the now empty
        /// FleetLines and so becomes empty.
        /// </summary>
        public void ClearAllLines() {
            _allFleetLines?.Clear();

            if (_fleetLineGroup == null) {
                return;
            }

            foreach (var group in _fleetLineGroup) {
                if (group == null || group.FleetLines == null) {
                    continue;
                }

                group.FleetLines.Clear();

                foreach (Transform child in group.transform) {
                    Destroy(child.gameObject);
                }

                group.ReconstructMesh();
            }
        }

        /// <summary>
        /// Removes every EnemyUnimportant line whose flight is not in excluding, matched by the
        /// flight object itself rather than by FlightEquals, and drops any null entries too. The
        /// lines leave _allFleetLines here and are queued so the group drops them from FleetLines
        /// and rebuilds its mesh on its next Update.
        /// </summary>
        public void ClearForeignUnimportantFlights(List<IFlight> excluding) {
            var lineGroup = _fleetLineGroup.FirstOrDefault(x => x.FleetLineGroupType == FleetLineGroupType.EnemyUnimportant);
            if (lineGroup == null) {
                return;
            }

            _allFleetLines.RemoveAll(x =>
                x == null || (!excluding.Contains(x.Flight) && lineGroup.FleetLines.Contains(x))); // clear empty links
            var ignore = lineGroup.FleetLines.Where(x => !excluding.Contains(x.Flight)).ToList();
            foreach (var g in ignore) {
                Destroy(g.gameObject);
                _allFleetLines.FastRemove(g);
                lineGroup.FleetLinesToRemove.Enqueue(g);
            }
        }

        #region Internal

        /// <summary>
        /// Matches by reference to the flight object, unlike the FlightEquals lookups elsewhere.
        /// The line is queued on each group that holds it, and its object is destroyed now.
        /// </summary>
        private void Remove(IFlight flight) {
            if (flight == null) {
                return;
            }

            var line = _allFleetLines.FirstOrDefault(x => x.Flight == flight);
            if (line == null) {
                return;
            }

            _allFleetLines.FastRemove(line);
            foreach (var group in _fleetLineGroup) {
                if (!group.FleetLines.Contains(line)) {
                    continue;
                }

                group.FleetLinesToRemove.Enqueue(line);
            }

            Destroy(line.gameObject);
        }

        /// <summary>
        /// Unlike Remove, this does not destroy the game object; the group destroys it when it
        /// dequeues the line.
        /// </summary>
        public void DestroyFleetLine(FleetLine fleetLine) {
            _allFleetLines.Remove(fleetLine);
            foreach (var group in _fleetLineGroup) {
                if (!group.FleetLines.Contains(fleetLine)) {
                    continue;
                }

                group.FleetLinesToRemove.Enqueue(fleetLine);
            }
        }

        /// <summary>
        /// Rebuilds the whole mesh of each group holding the line, since a group draws all its
        /// lines as one mesh.
        /// </summary>
        public void OnFleetLineUpdated(FleetLine fleetLine) {
            foreach (var group in _fleetLineGroup) {
                if (!group.FleetLines.Contains(fleetLine)) {
                    continue;
                }

                group.ReconstructMesh();
            }
        }

        /// <summary>
        /// A group of the given type must exist. The clone is parented under that group, wired to
        /// this controller and initialised; if Init throws, the error is logged and the line is not
        /// registered. On success, entries that are null or report IsNullConctroller are purged
        /// from both lists before the line is added, and the group is marked dirty so its mesh is
        /// rebuilt on its next Update rather than here.
        /// </summary>
        private void CreateFleetLine(
            IFlight flight,
            FleetLineGroupType fleetLineGroupType,
            float borderStartWidth,
            float borderEndWidth,
            float scale = 1f)
        {
            var mainApplication = Core.MainApplication.Instance;
            var mainResources = mainApplication.MainResources;

            var fleetLineGroup = _fleetLineGroup.Find(q => q.FleetLineGroupType == fleetLineGroupType);
            if (cacheFleetLine == null)
            {
                cacheFleetLine = mainResources.GetAndCreate("CommonWidgets/FleetLines/FleetLine").Instance.GetComponent<FleetLine>();
                cacheFleetLine.gameObject.SetActive(false);
            }

            var fleetLine = Instantiate(cacheFleetLine);
            fleetLine.transform.parent = fleetLineGroup.transform;
            fleetLine.Controller = this;

            fleetLine.gameObject.SetActive(true);
            try
            {
                fleetLine.Init(flight, fleetLineGroupType, borderStartWidth, borderEndWidth, scale);
            }
            catch (Exception e)
            {
                GameError.Silent(
                    GameErrorType.Excp,
                    "FleetLineCreationFailed",
                    e.ToString());

                Destroy(fleetLine);
                return;
            }

            if (_allFleetLines == null)
            {
                _allFleetLines = new List<FleetLine>();
            }

            _allFleetLines.RemoveAll(fl => fl == null || fl.IsNullConctroller);

            _allFleetLines.Add(fleetLine);
            fleetLineGroup.FleetLines.RemoveAll(fl => fl == null || fl.IsNullConctroller);
            fleetLineGroup.FleetLines.Add(fleetLine);


            fleetLineGroup.SetDirty();
        }

        /// <summary>
        /// A flight matches when both Id and HomePlanetId are equal.
        /// </summary>
        private FleetLine GetFleetLine(IFlightBasicInfo flight) {
            if (flight == null || _allFleetLines == null) {
                return null;
            }

            return _allFleetLines.FirstOrDefault(q =>
                q != null && q.Flight != null && q.Flight.Id == flight.Id && q.Flight.HomePlanetId.Equals(flight.HomePlanetId));
        }

        /// <summary>
        /// False for null or for a flight whose TimeFlightEnded is the default DateTime. Otherwise
        /// it is true only when no line matches by Id and HomePlanetId and, for an IFlight, its
        /// status is not Done and FlightHelper does not report mission overtime.
        /// </summary>
        private bool IsNewFlight(IFlightBasicInfo flight) {
            if (flight == null) {
                return false;
            }

            if (flight.TimeFlightEnded.Ticks == 0) {
                return false;
            }

            var line = GetFleetLine(flight);
            var isUnique = line == null;
            if (flight is IFlight realFlight)
            {
                var status = realFlight.Status;
                isUnique = isUnique && status != FlightStatusType.Done && !FlightHelper.IsMissionOvertime(realFlight);
            }

            return isUnique;
        }

        #endregion

        #region Updates

        /// <summary>
        /// While _textureSwitchStart is below _textureSwitchEnd, the test reduces to zoom &lt;
        /// _textureSwitchEnd: with the defaults, zoom 0.11 gives 0 and zoom 0.12 gives 1. The
        /// groups are updated only when this value changes.
        /// </summary>
        private void UpdateMaterials() {
            var normalizedZoom = GlobalMapCameraViewport.NormalizedZoom;
            var targetTextureValue = normalizedZoom <= _textureSwitchStart ||
                                     normalizedZoom < _textureSwitchEnd
                ? 0
                : 1f;

            if (Mathf.Abs(_nearFarSwitch - targetTextureValue) <= 0.001f) {
                return;
            }

            _nearFarSwitch = targetTextureValue;

            foreach (var t in _fleetLineGroup) {
                t.UpdateMaterial(targetTextureValue);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// One queued creation runs per frame, oldest first, and is removed after it runs. The
        /// materials are checked only when the camera zoom has moved since the last check.
        /// </summary>
        protected void Update() {
            if (IsDirty) {
                UpdateFleetLines();
                IsDirty = false;
            }

            if (_createFleetLine.Count > 0) {
                _createFleetLine[0].SafeInvoke();
                _createFleetLine.RemoveAt(0);
            }

            var globalMapCameraViewport = GlobalMapCameraViewport;
            if (globalMapCameraViewport == null) {
                return;
            }

            if (Math.Abs(_cachedCameraNormalizedZ - globalMapCameraViewport.NormalizedZoom) < float.Epsilon) {
                return;
            }

            UpdateMaterials();
            _cachedCameraNormalizedZ = globalMapCameraViewport.NormalizedZoom;
        }

        #endregion
    }
}
