/*
 * Controls the global map camera, with X/Y panning on a parent container transform and zoom on the
 * child camera's local Z. Init records the starting transforms and turns each TilesVerticalFit
 * entry into a container-local Z level. It then hooks up either DragMouseInput or the touch
 * controller, according to InputHelper.InputMode, and builds the world rect that bounds panning.
 * The owner calls ManualUpdate every frame: it follows a focused fleet line, runs mouse-wheel zoom
 * or the touch controller, and refreshes the cached tiled viewport rect when the camera moved.
 * DOTween sequences animate pans and zooms; input kills them and drops fleet focus, and Uninit
 * restores the recorded transforms and unsubscribes.
 */
using System;
using Client.Wrappers.Tutorial;
using Core.Statistics;
using DG.Tweening;
using Game.Common.Input;
using Game.GlobalMode.Helpers;
using QUATELOR;
using QUATELOR.Common.Helpers;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.NScreens.NGlobalMapScreen;
using UI.NScreens.NGlobalMapScreen.Widgets;
using UnityEngine;

namespace Game.GlobalMode.Viewport
{
    public class GlobalMapCameraViewport : MonoBehaviour, DragMouseInput.IViewport
    {
        /// <summary>
        /// True from the start of AnimateZoomTo until its tween completes or is killed;
        /// CameraZooming reports it in mouse mode.
        /// </summary>
        private bool _zooming;

        /// <summary>
        /// Normalized zoom that MoveToWorld applies when resetZoom is set; 0 maps to
        /// _cameraLocalZ[0] and 1 to the last entry.
        /// </summary>
        private const float NormalizedDefaultZoomLevel = 0.002f;

        public const float NormalizedChangeMinimum = 0.00001f;

        private const float TimeTillUpdateWhileFocusedOnFleet = 0.5f;

        /// <summary>
        /// Counts down by frame time while a fleet line is followed; FocusOnFleetLine sets it to -1
        /// so the next follow frame restarts it at TimeTillUpdateWhileFocusedOnFleet.
        /// </summary>
        private float _timeTillUpdate = -1f;

        private readonly float _moveAnimationTime = 1f;

        /// <summary>
        /// Camera world position from the previous ManualUpdate; null before the first call, so
        /// CameraMoves starts false.
        /// </summary>
        private Vector3? _previousPosition;

        public event Action OnViewportDragBegan = () => { };

        public event Action OnCameraStopped = () => { };

        private GameObject _cameraContainer;
        private Transform _cameraContTransform;
        private Camera _camera;

        private Sequence _moveSequence;
        private Sequence _zoomSequence;

        private Rect _cachedViewportRect;

        private GlobalMapCameraTouchController _touchController;

        private DragMouseInput _mouseController;

        /// <summary>
        /// Container-local Z per zoom level. The Z clamp treats the last entry as the lower bound
        /// and the first as the upper one, so values descend with the index.
        /// </summary>
        private float[] _cameraLocalZ;

        /// <summary>
        /// World-space bounds for the container's X/Y; MoveToWorld ignores targets outside it.
        /// </summary>
        private Rect _mapWorldRect;

        private int _currentZoomLevel;
        private bool _isInited;

        private ManualFlightTargetSource _focusedLine;

        private Vector3 _cameraInitialLocalPosition;
        private Vector3 _cameraContInitialPosition;
        /// <summary>
        /// X and Y hold the container position, but Z holds a normalized zoom rather than a local
        /// Z; mouse-wheel zoom accumulates its target here.
        /// </summary>
        private Vector3 _cameraPosition = Vector3.zero;
        /// <summary>
        /// Time of the last zoom-level change sent to statistics; MinValue means none yet, so the
        /// first report carries 0 seconds.
        /// </summary>
        private DateTime previousZoomTime = DateTime.MinValue;
        private PopupController _popupController;

        public bool CameraMoves { get; private set; }

        public bool CameraZooming
        {
            get
            {
                if (InputHelper.InputMode == InputMode.Mouse)
                {
                    return _zooming;
                }
                if (_touchController != null)
                {
                    return _touchController.IsZooming;
                }
                return false;
            }
        }

        /// <summary>
        /// Upper bound for camera local Z; the clamp takes the lower of this and _cameraLocalZ[0].
        /// </summary>
        private float MinCameraZ => TutorialHelper.IsInTutorialMode ? -6.65f : -2.0f;

        public Camera GetCamera()
        {
            return _camera;
        }

        public float NormalizedZoom => ToNormalizedCamZ(_camera.transform.localPosition.z);

        /// <summary>
        /// Linear map of a local Z onto the zoom range; with levels from -5 to -105, a Z of -55
        /// gives (-55 + 5) / (-105 + 5) = 0.5.
        /// </summary>
        public float ToNormalizedCamZ(float camZ)
        {
            return (camZ - _cameraLocalZ[0]) / (_cameraLocalZ[_cameraLocalZ.Length - 1] - _cameraLocalZ[0]);
        }

        /// <summary>
        /// Inverse of ToNormalizedCamZ; with the same levels, 0.002 gives 0.002 * -100 - 5 = -5.2.
        /// </summary>
        private float FromNormalizedCamZ(float normalizedCamZ)
        {
            return normalizedCamZ * (_cameraLocalZ[_cameraLocalZ.Length - 1] - _cameraLocalZ[0]) + _cameraLocalZ[0];
        }

        /// <summary>
        /// Distance of the camera's Z from the first zoom level, in container-local units.
        /// </summary>
        public float CurrentCamHeight => Mathf.Abs(_camera.transform.localPosition.z - _cameraLocalZ[0]);

        /// <summary>
        /// Must run before ManualUpdate; the container is cached before InitZoomLevels because that
        /// converts through its transform.
        /// </summary>
        public void Init(Camera mapCamera, GameObject modeGameObject, PopupController popupController)
        {
            _popupController = popupController;
            _camera = mapCamera;
            _cameraContainer = _camera.transform.parent.gameObject;
            _cameraContTransform = _cameraContainer.transform;

            _cameraInitialLocalPosition = _camera.transform.localPosition;
            _cameraContInitialPosition = _cameraContTransform.position;

            InitZoomLevels();

            OnFleetLineDefocused();

            if (InputHelper.InputMode == InputMode.Mouse)
            {
                _mouseController = modeGameObject.AddComponent<DragMouseInput>();
                _mouseController.Init(this);
                _mouseController.OnDragBegan += DragBegan;
                _mouseController.OnDragBegan += OnInput;
                _mouseController.OnDragging += MouseDragging;
                _mouseController.OnInertialDragging += MouseInertialDragging;
                _mouseController.OnInertialDragEnded += CameraStopped;
                _mouseController.OnPinchEnded += CameraStopped;
            }
            else
            {
                _touchController = GetComponent<GlobalMapCameraTouchController>();
                // The touch controller gets the same Z range as ClampZForCamera: the near bound is
                // the lower of MinCameraZ and the first level.
                var near = Mathf.Min(MinCameraZ, _cameraLocalZ[0]);
                _touchController.Init(near, _cameraLocalZ[_cameraLocalZ.Length - 1]);
                _touchController.OnDragBegan += DragBegan;
                _touchController.OnMovementEnded += CameraStopped;
                _touchController.OnInputBegan += OnInput;
            }

            var galaxyRadius = GameClient.Instance.Map.GalaxyRadius;
            var center = new Vector2(GameClient.Instance.Map.GalaxyCenter.X + SA.Shared.Logic.Modules.World.MapLogic.Map.Settings.XBasis,
                GameClient.Instance.Map.GalaxyCenter.Y + SA.Shared.Logic.Modules.World.MapLogic.Map.Settings.YBasis);
            // Panning bounds are built in tiled coordinates from the galaxy radius, one
            // half-extent scaled by the center's Y/X ratio, then converted to world space; radius
            // 100 and center (200, 100) give half-extents 50 and 100.
            var height = galaxyRadius * center.y / center.x;
            var width = galaxyRadius;
            _mapWorldRect = TiledWorldConverter.ConvertToWorldFrom(new Rect(-height, width, height * 2f, width * 2f));
            // _isInited gates the zoom input in ManualUpdate; the viewport rect is filled now so
            // GetViewportTiledRect has a value before the first frame.
            _isInited = true;
            CalculateViewportTiledRect();
        }

        /// <summary>
        /// Any drag or touch start cancels running pan and zoom tweens and, through
        /// KillAllAnimationSequences, stops following a fleet line.
        /// </summary>
        private void OnInput()
        {
            KillAllAnimationSequences();
        }

        /// <summary>
        /// Puts both transforms back to the values recorded in Init; handler removal is skipped
        /// when the controller for the current input mode was never set.
        /// </summary>
        public void Uninit()
        {
            _camera.transform.localPosition = _cameraInitialLocalPosition;
            _cameraContTransform.position = _cameraContInitialPosition;

            OnFleetLineDefocused();

            if (InputHelper.InputMode == InputMode.Mouse)
            {
                if (_mouseController == null)
                {
                    return;
                }
                _mouseController.OnDragBegan -= DragBegan;
                _mouseController.OnDragBegan -= OnInput;
                _mouseController.OnDragging -= MouseDragging;
                _mouseController.OnInertialDragging -= MouseInertialDragging;
                _mouseController.OnInertialDragEnded -= CameraStopped;
                _mouseController.OnPinchEnded -= CameraStopped;
            }
            else
            {
                if (_touchController == null)
                {
                    return;
                }
                _touchController.OnDragBegan -= DragBegan;
                _touchController.OnMovementEnded -= CameraStopped;
                _touchController.OnInputBegan -= OnInput;
            }
        }

        public void Activate()
        {
            ResetVelocity();
        }

        public void OnInterfaceInteraction()
        {
            ResetVelocity();
        }

        /// <summary>
        /// Only the touch controller keeps velocity, so in mouse mode this does nothing.
        /// </summary>
        private void ResetVelocity()
        {
            if (_touchController != null)
            {
                _touchController.ResetMoveVelocity();
                _touchController.ResetZoomVelocity();
            }
        }

        /// <summary>
        /// Tweens X/Y to the planet over one second and leaves zoom unchanged.
        /// </summary>
        public void AnimateToPlanetId(PlanetId planetId)
        {
            var position = GlobalMapModeHelper.GetWorldPosition(planetId);
            AnimateTo(position);
        }

        /// <summary>
        /// Uses the galaxy entity's position when the planet is known, otherwise the planet id's
        /// X/Y as a tiled position; the move is immediate, so the viewport rect is recomputed here
        /// instead of waiting for ManualUpdate.
        /// </summary>
        public void MoveToPlanetId(PlanetId planetId, bool resetZoom = true)
        {
            var entity = GameClient.Instance.UserGalaxy.GetEntity(planetId);
            if (entity != null)
            {
                MoveToEntity(entity, resetZoom);
            }
            else
            {
                var tiledPosition = new Vector2(planetId.X, planetId.Y);
                var world = TiledWorldConverter.ConvertToWorldFrom(tiledPosition);
                MoveToWorld(world, resetZoom);
            }
            CalculateViewportTiledRect();
        }

        public void MoveToEntity(GalaxyEntity galaxyEntity, bool resetZoom = true)
        {
            var world = TiledWorldConverter.ConvertToWorldFrom(galaxyEntity.Position.ToVec2());
            MoveToWorld(world, resetZoom);
        }

        /// <summary>
        /// The screen point is projected onto the z = 0 plane and the container tweens there.
        /// </summary>
        public void MoveToScreenPoint(Vector2 screenPoint)
        {
            var worldPos = CamTouchToWorld(screenPoint);
            AnimatePositionTo(worldPos);
        }

        /// <summary>
        /// Jumps without animation. The offset is measured from the world point under the screen
        /// center rather than from the container, so the target ends up centered even when the
        /// camera's view of the plane is offset from the container.
        /// </summary>
        private void MoveToWorld(Vector3 worldMapPosition, bool resetZoom)
        {
            KillAllAnimationSequences();
            if (_touchController != null)
            {
                _touchController.ResetMoveVelocity();
                _touchController.ResetZoomVelocity();
            }
            var screenCenterWorldPosition = CenterWorld;
            var distX = worldMapPosition.x - screenCenterWorldPosition.x;
            var distY = worldMapPosition.y - screenCenterWorldPosition.y;
            // Out-of-bounds targets are dropped after tweens and velocities were already reset;
            // the true flag lets Contains accept a rect with negative width or height.
            if (!_mapWorldRect.Contains(worldMapPosition, true))
            {
                return;
            }
            // Reset uses NormalizedDefaultZoomLevel, otherwise the current Z is kept; both go
            // through the Z clamp.
            var zoom = resetZoom
                ? FromNormalizedCamZ(NormalizedDefaultZoomLevel)
                : _camera.transform.localPosition.z;
            ChangeCameraPosition(_cameraContTransform.position.x + distX, _cameraContTransform.position.y + distY, zoom);
        }

        private void DragBegan()
        {
            // Drags that start over UI other than the background raise no OnViewportDragBegan.
            if (QUATELORSystem.IsOverUIExceptBackground)
            {
                return;
            }

            OnViewportDragBegan();
        }

        private void CameraStopped()
        {
            OnCameraStopped();
        }

        /// <summary>
        /// Both screen points are projected with the camera's current pose and the container moves
        /// by last minus current, keeping the map point under the cursor; if that point goes from x
        /// 10 to 12, the container's x drops by 2.
        /// </summary>
        private void MouseDragging(Vector2 touchPosition, Vector2 lastTouchPosition)
        {
            if (!enabled)
            {
                return;
            }
            var worldCamPos = CamTouchToWorld(touchPosition);
            var lastWorldCamPos = CamTouchToWorld(lastTouchPosition);
            var delta = lastWorldCamPos - worldCamPos;
            var x = _cameraContTransform.position.x + delta.x;
            var y = _cameraContTransform.position.y + delta.y;
            ClampXyForCamera(ref x, ref y);
            _cameraContTransform.position = new Vector3(x, y, _cameraContTransform.position.z);
            QUATELORHelper.UnlockFps();
        }

        /// <summary>
        /// The inertial delta is scaled by DragSensivity and by camera local Z, so the same delta
        /// pans farther when Z is larger in magnitude; the result is clamped like a normal drag.
        /// </summary>
        private void MouseInertialDragging(Vector2 delta)
        {
            if (!enabled)
            {
                return;
            }
            delta *= ClientGameParams.Instance.DragSensivity * _camera.transform.localPosition.z;
            var x = _cameraContTransform.position.x + delta.x;
            var y = _cameraContTransform.position.y + delta.y;
            ClampXyForCamera(ref x, ref y);
            _cameraContTransform.position = new Vector3(x, y, _cameraContTransform.position.z);
        }

        private void UpdateZoomWithMouse()
        {
            if (QUATELORSystem.IsOverUIExceptBackground)
            {
                return;
            }
            // Wheel input is scaled by the normalized zoom clamped to [0.1, 1] and compared with
            // 0.001; past that threshold only its sign is used.
            var currentZoom = Mathf.Clamp(NormalizedZoom, 0.1f, 1f);
            var pinch = DragMouseInput.GetPinch() * currentZoom;

            if (!(Math.Abs(pinch) > 0.001f)) return;

            KillAllAnimationSequences();
            var sign = pinch / Math.Abs(pinch);
            // The step is a tenth of the current normalized target, but at least 0.0005: from 0.5
            // a positive pinch gives 0.55, from 0 it gives 0.0005. The target, not the live zoom,
            // accumulates, so quick wheel ticks compound before the tween catches up.
            _cameraPosition.z += Mathf.Clamp(_cameraPosition.z, 5e-3f, 1f) * sign / 10f;
            _cameraPosition.z = Mathf.Clamp(_cameraPosition.z, 0f, 1f);

            // X/Y are set to the current container position, so the position tween below holds the
            // camera in place while zoom animates; passing the Vector3 as a Vector2 drops Z.
            _cameraPosition.x = _cameraContTransform.position.x;
            _cameraPosition.y = _cameraContTransform.position.y;

            AnimatePositionTo(_cameraPosition);
            AnimateZoomTo(_cameraPosition.z);
        }

        /// <summary>
        /// Detaches the drag handlers of the controller for the current input mode.
        /// </summary>
        protected void OnDestroy()
        {
            if (InputHelper.InputMode == InputMode.Mouse)
            {
                _mouseController.OnDragging -= MouseDragging;
                _mouseController.OnInertialDragging -= MouseInertialDragging;
            }
            else
            {
                _touchController.OnDragBegan -= DragBegan;
            }
        }
        
        /// <summary>
        /// The camera goes to that zoom level's local Z, which then goes through the Z clamp.
        /// </summary>
        public void SetZoomLevel(int level)
        {
            // Setting the field before moving means UpdateZoomLevel sees no change and sends no
            // statistics when the Z stays in this level's band; an index outside _cameraLocalZ
            // throws.
            _currentZoomLevel = level;
            ChangeCameraPosition(_cameraContTransform.position.x, _cameraContTransform.position.y, _cameraLocalZ[_currentZoomLevel]);
        }

        /// <summary>
        /// Order is fleet follow, then input, then movement detection; with IgnoreMovement set
        /// nothing runs and CameraMoves keeps its last value.
        /// </summary>
        public void ManualUpdate()
        {
            if (GlobalMapModeHelper.IgnoreMovement)
            {
                return;
            }

            // While the focused line asks to be followed, the container snaps to its position
            // every frame; the timer is only counted down.
            if (_focusedLine != null && _focusedLine.ShouldFollow())
            {
                var position = _focusedLine.GetPosition();
                if (_timeTillUpdate < 0f)
                {
                    ChangeCameraXy(position.x, position.y);
                    _timeTillUpdate = TimeTillUpdateWhileFocusedOnFleet;
                }
                else
                {
                    ChangeCameraXy(position.x, position.y);
                }
                _timeTillUpdate -= Time.deltaTime;
            }

            if (_isInited)
            {
                if (InputHelper.InputMode == InputMode.Mouse)
                {
                    UpdateZoomWithMouse();
                }
                else
                {
                    _touchController.UpdateControlState();
                    // The touch controller gets frame time and its reciprocal, frames per second;
                    // the container is re-clamped afterwards to stay in _mapWorldRect.
                    _touchController.UpdateCamera(Time.deltaTime, 1f / Time.deltaTime);
                    ClampXyForCamera();
                }
            }

            var pos = _camera.transform.position;
            // Compares the camera's world position, so pans and zooms both count; the viewport
            // rect is only recomputed on frames where it changed.
            CameraMoves = _previousPosition != null && pos != _previousPosition;
            if (CameraMoves)
            {
                CalculateViewportTiledRect();
            }
            _previousPosition = pos;
        }

        /// <summary>
        /// Stores the normalized form of the unclamped Z so mouse-wheel zoom starts from this
        /// target.
        /// </summary>
        private void ChangeCameraPosition(float x, float y, float z)
        {
            _cameraPosition = new Vector3(x, y, ToNormalizedCamZ(z));
            ChangeCameraXy(x, y);
            ChangeCameraZ(z);
        }

        private void ChangeCameraXy(float x, float y)
        {
            ClampXyForCamera(ref x, ref y);
            _cameraContTransform.position = new Vector3(x, y, _cameraContTransform.position.z);
        }

        /// <summary>
        /// Clamps Z, applies it, then refreshes _currentZoomLevel from the new Z.
        /// </summary>
        private void ChangeCameraZ(float z)
        {
            ClampZForCamera(ref z);
            _camera.transform.localPosition = new Vector3(_camera.transform.localPosition.x,
                _camera.transform.localPosition.y, z);
            UpdateZoomLevel();
        }

        private void ClampXyForCamera()
        {
            var x = _cameraContTransform.position.x;
            var y = _cameraContTransform.position.y;
            ClampXyForCamera(ref x, ref y);
            _cameraContTransform.position = new Vector3(x, y, _cameraContTransform.position.z);
        }

        private void ClampXyForCamera(ref float x, ref float y)
        {
            x = Mathf.Clamp(x, _mapWorldRect.xMin, _mapWorldRect.xMax);
            y = Mathf.Clamp(y, _mapWorldRect.yMin, _mapWorldRect.yMax);
        }

        /// <summary>
        /// The range runs from the last level up to the lower of MinCameraZ and the first level;
        /// with a first level of -1 in tutorial mode the upper bound is -6.65.
        /// </summary>
        private void ClampZForCamera(ref float z)
        {
            var max = Mathf.Min(MinCameraZ, _cameraLocalZ[0]);
            z = Mathf.Clamp(z, _cameraLocalZ[_cameraLocalZ.Length - 1], max);
        }

        /// <summary>
        /// Each TilesVerticalFit value becomes the world point (0, 0, -value), expressed in the
        /// container's local space as the container stands during Init.
        /// </summary>
        private void InitZoomLevels()
        {
            _cameraLocalZ = new float[ClientGameParams.Instance.TilesVerticalFit.Length];
            for (var i = 0; i < _cameraLocalZ.Length; i++)
            {
                var pos = new Vector3(0, 0, -ClientGameParams.Instance.TilesVerticalFit[i]);
                var localPos = _cameraContTransform.InverseTransformPoint(pos);
                _cameraLocalZ[i] = localPos.z;
            }
        }

        /// <summary>
        /// Picks the first band holding the camera Z; with levels -5, -25, -105 a Z of -30 selects
        /// level 1. A change sends old level, new level and whole seconds since the previous
        /// change. If no band matches, as with Z exactly at the last level, the level is kept.
        /// </summary>
        private void UpdateZoomLevel()
        {
            for (var i = 0; i < _cameraLocalZ.Length - 1; i++)
            {
                var isWithinZoom = CameraZWithinZoomLevel(i);
                if (!isWithinZoom) continue;
                if (i != _currentZoomLevel)
                {
                    var level = _currentZoomLevel;
                    var time = 0.0;
                    if (previousZoomTime != DateTime.MinValue)
                    {
                        time = (DateTime.Now - previousZoomTime).TotalSeconds;
                    }

                    StatisticsHelper.SendUiAction((ushort)level, (ushort)i, (uint)time);
                    previousZoomTime = DateTime.Now;
                }
                _currentZoomLevel = i;
                break;
            }
        }

        /// <summary>
        /// Bands are half-open: a Z equal to this level's value counts for it, a Z equal to the
        /// next level's value does not.
        /// </summary>
        private bool CameraZWithinZoomLevel(int zoomLevel)
        {
            return _camera.transform.localPosition.z <= _cameraLocalZ[zoomLevel] &&
                   _camera.transform.localPosition.z > _cameraLocalZ[zoomLevel + 1];
        }

        /// <summary>
        /// Returns Vector3.zero when the ray misses the z = 0 plane.
        /// </summary>
        private Vector3 CamTouchToWorld(Vector2 touchCoord)
        {
            var ray = _camera.ScreenPointToRay(touchCoord);
            var plane = new Plane(Vector3.forward, Vector3.zero);
            var hit = plane.Raycast(ray, out var d);
            return hit ? ray.GetPoint(d) : Vector3.zero;
        }

        /// <summary>
        /// Corners and center use viewport coordinates from (0, 0) bottom-left to (1, 1) top-right,
        /// projected onto the z = 0 plane.
        /// </summary>
        private Vector3 TopLeftWorld => GetWorldByPoint(new Vector3(0, 1));
        private Vector3 BottomLeftWorld => GetWorldByPoint(new Vector3(0, 0));
        private Vector3 TopRightWorld => GetWorldByPoint(new Vector3(1, 1));
        private Vector3 CenterWorld => GetWorldByPoint(new Vector3(0.5f, 0.5f));

        private Vector3 GetWorldByPoint(Vector3 point)
        {
            var wordPoint = Vector3.zero;
            var ray = _camera.ViewportPointToRay(point);
            if (new Plane(Vector3.forward, Vector3.zero).Raycast(ray, out var distance))
            {
                wordPoint = ray.GetPoint(distance);
            }
            return wordPoint;
        }

        /// <summary>
        /// The origin is the top-left corner in tiled coordinates; width comes from the top-right X
        /// and height from the bottom-left Y, both relative to it.
        /// </summary>
        public Rect CalculateViewportTiledRect()
        {
            var right = TiledWorldConverter.ConvertToTiledFrom(TopRightWorld);
            var bottom = TiledWorldConverter.ConvertToTiledFrom(BottomLeftWorld);
            var top = TiledWorldConverter.ConvertToTiledFrom(TopLeftWorld);
            var w = right.x - top.x;
            var h = bottom.y - top.y;
            _cachedViewportRect = new Rect(top, new Vector2(w, h));
            return _cachedViewportRect;
        }

        /// <summary>
        /// Returns the rect from the last CalculateViewportTiledRect, which runs in Init, in
        /// MoveToPlanetId and on ManualUpdate frames where the camera moved.
        /// </summary>
        public Rect GetViewportTiledRect()
        {
            return _cachedViewportRect;
        }

        /// <summary>
        /// Replaces only the move tween; the zoom tween and fleet focus stay. Each step goes
        /// through ChangeCameraXy, so the path is clamped, and the getter reads the live position
        /// so the tween starts wherever the container is.
        /// </summary>
        private void AnimatePositionTo(Vector2 position)
        {
            if (_touchController != null)
            {
                _touchController.ResetMoveVelocity();
                _touchController.ResetZoomVelocity();
            }
            if (_moveSequence != null)
            {
                _moveSequence.Kill();
                _moveSequence = null;
            }

            _moveSequence = DOTween.Sequence();
            _moveSequence.Pause();
            _moveSequence.Append(
            DOTween.To(() => new Vector2(_cameraContTransform.position.x, _cameraContTransform.position.y),
                value => { ChangeCameraXy(value.x, value.y); }, position, _moveAnimationTime).SetEase(Ease.OutExpo));
            _moveSequence.Play();
        }

        /// <summary>
        /// level is a normalized zoom; the tween runs in normalized space and turns each step into
        /// a clamped local Z. DOTween's Kill does not run OnComplete, so _zooming is cleared by
        /// hand wherever the sequence is killed.
        /// </summary>
        public void AnimateZoomTo(float level)
        {
            if (_touchController != null)
            {
                _touchController.ResetMoveVelocity();
                _touchController.ResetZoomVelocity();
            }

            if (_zoomSequence != null)
            {
                _zoomSequence.Kill();
                _zoomSequence = null;
                _zooming = false;
            }

            _zooming = true;
            _zoomSequence = DOTween.Sequence();
            _zoomSequence.Pause();
            _zoomSequence.Append(DOTween.To(() => NormalizedZoom, value => { ChangeCameraZ(FromNormalizedCamZ(value)); },
                    level, _moveAnimationTime)
                .SetEase(Ease.OutQuad));
            _zoomSequence.OnComplete(() => { _zooming = false; });
            _zoomSequence.Play();
        }

        /// <summary>
        /// The Vector3 is passed as a Vector2, so its Z is ignored.
        /// </summary>
        public void AnimateTo(Vector3 position)
        {
            AnimatePositionTo(position);
        }

        /// <summary>
        /// Tweens a progress value from 0 to 1 and places the container that fraction of the way
        /// from its start toward the line's current position, tracking a moving target; afterwards
        /// the line is marked started and deselected but stays focused, so ManualUpdate keeps
        /// following it.
        /// </summary>
        public void FocusOnFleetLine(ManualFlightTargetSource source)
        {
            _timeTillUpdate = -1f;
            _focusedLine = source;
            var currentFocusPosition = 0f;
            KillAllAnimationSequences();
            // Assigned again because KillAllAnimationSequences defocuses and nulls _focusedLine.
            _focusedLine = source;
            _focusedLine.Select();
            _moveSequence = DOTween.Sequence();
            _moveSequence.Pause();
            var startPosition = _cameraContTransform.position;
            _moveSequence.Append(DOTween.To(() => currentFocusPosition, value =>
                    {
                        currentFocusPosition = value;
                        // Without a transform the step is skipped, though the progress is still
                        // recorded.
                        if (_focusedLine.GetTransform() == null)
                        {
                            return;
                        }
                        var position = _focusedLine.GetPosition();
                        var newPos = startPosition + (position - startPosition) * currentFocusPosition;
                        ChangeCameraXy(newPos.x, newPos.y);
                    },
                    1f, _moveAnimationTime)
                .SetEase(Ease.OutQuad)).AppendCallback(() =>
            {
                if (_focusedLine != null)
                {
                    _focusedLine.MarkStarted();
                    _focusedLine.Deselect();
                }
            });
            _moveSequence.Play();
        }

        /// <summary>
        /// Also drops fleet focus, so any new input or MoveToWorld ends fleet following.
        /// </summary>
        public void KillAllAnimationSequences()
        {
            if (_moveSequence != null)
            {
                _moveSequence.Kill();
                _moveSequence = null;
            }
            if (_zoomSequence != null)
            {
                _zoomSequence.Kill();
                _zoomSequence = null;
                _zooming = false;
            }
            OnFleetLineDefocused();
        }

        public Vector3 ViewPortPosition => _camera.transform.localPosition;

        /// <summary>
        /// Returns the internal array itself, so changes made by callers alter the Z clamp and zoom
        /// bands.
        /// </summary>
        public float[] CameraZLevels => _cameraLocalZ;

        public Rect MapWorldRect => _mapWorldRect;

        private void OnFleetLineDefocused()
        {
            if (_focusedLine != null)
            {
                _focusedLine.Deselect();
            }
            _focusedLine = null;
        }
    }
}
