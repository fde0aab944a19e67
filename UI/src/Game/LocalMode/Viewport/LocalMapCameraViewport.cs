/*
 * Positions the local-map camera rig. NormalizedZoom interpolates the pose of the target camera
 * and the HUD camera between the near and far reference transforms. Meanwhile this component's own
 * transform is panned by mouse or touch input and clamped inside a scroll-limit box whose size
 * also follows the zoom. Init subscribes to either the mouse or the touch controller depending on
 * InputHelper.InputMode, and Uninit removes those handlers and clears the public events. Each
 * frame Update drives zoom and pan and then clamps. FocusOn tweens the rig to centre a building
 * and raises focus events, and FocusStop cancels that tween.
 */
using System;
using DG.Tweening;
using Game.Common.Input;
using Game.GlobalMode;
using Game.GlobalMode.Viewport;
using Game.LocalMode.Behaviour.Buildings;
using Game.LocalMode.Helpers;
using QUATELOR;
using QUATELOR.Common.Helpers;
using SA.Shared.Logic.Utilities;
using UnityEngine;

namespace Game.LocalMode.Viewport
{
    public class LocalMapCameraViewport : MonoBehaviour, DragMouseInput.IViewport
    {
        public Transform TargetCamera;
        public Camera TargetCameraComponent;
        public Transform CameraHudMenu;
        public Material QuadMaterial;
        public BoxCollider ScrollLimitsFar;
        public BoxCollider ScrollLimitsNear;
        public BoxCollider ScrollLimits;

        [SerializeField] private DragMouseInput _dragMouseInput;
        [SerializeField] private LocalCameraTouchController _touchController;

        [SerializeField] private Transform _nearCamera;
        [SerializeField] private Transform _farCamera;
        [SerializeField] private Transform _configurableCamera;

        /// <summary>
        /// Toggled through IsMovementMode, which raises the start and end events on each change.
        /// </summary>
        [SerializeField] private bool _isMovementMode;

        /// <summary>
        /// How much the allowed x half-width shrinks at the z edges of the scroll box; see
        /// CheckLimits.
        /// </summary>
        [SerializeField] private float _xCircZone = 100f;

        [SerializeField] private float _startCameraInterpolator = 0.7f;
        /// <summary>
        /// Zoom state: 0 is the near transform's pose and 1 is the far transform's pose.
        /// </summary>
        [SerializeField] private float _cameraInterpolator = 1f;
        [SerializeField] private float _zoomSensitivity = 0.05f;
        [SerializeField] private float _cameraMovementSequenceTime = 0.3f;
        [SerializeField] private float _cameraMovementSequenceMinTime = 0.15f;
        /// <summary>
        /// The focus callback fires at (1 - this) of the tween time, e.g. 0.3 s * 0.667 = 0.2 s, so
        /// the UI can appear before the move ends.
        /// </summary>
        [SerializeField] private float _menuShowTimeDifferencePercent = 0.333f;
        /// <summary>
        /// Focus moves longer than this distance take _cameraMovementSequenceTime; shorter ones
        /// take the minimum time.
        /// </summary>
        [SerializeField] private float _menuQuickShowMaxDistance = 60;
        [SerializeField] private Ease _cameraMovementEasing = Ease.OutCirc;
        [SerializeField] private bool _rotateCameraAsWell = true;
        /// <summary>
        /// FocusOn zooms out to at least this value when _rotateCameraAsWell is set.
        /// </summary>
        [SerializeField] private float _minimumFocusCameraInterpolation = 0.35f;

        private bool _moveAnimationInProcess;
        private Vector3 _newPositionIfPossible;
        /// <summary>
        /// Set by FocusOn and cleared by FocusStop, which kills the focus tween only while this is
        /// set.
        /// </summary>
        private bool _isInCustomMovement;
        /// <summary>
        /// The building whose OnFocused event is still pending; it is cleared once the event is
        /// published or the focus is stopped.
        /// </summary>
        private BuildingVisual _focusingTarget;
        private Sequence _cameraFocusOnSequence;
        private Sequence _zoomSequence;
        private DragMouseInput _mouseController;
        private float _androidSensitivityFactor = 24f;
        private float _iosSensitivityFactor = 24f;
        /// <summary>
        /// float.MinValue means unset; UpdateZoomWithMouse seeds it from the current zoom the first
        /// time it sees a negative value.
        /// </summary>
        private float _editorZoom = float.MinValue;
        private bool _isInited = false;

        public event Action OnTouchMoveStart;
        public event Action OnTouchMoveEnd;

        public EventTrigger<BuildingVisual> OnFocusStart = new EventTrigger<BuildingVisual>();
        public EventTrigger<BuildingVisual, bool> OnFocused = new EventTrigger<BuildingVisual, bool>();//building visual, showBuildingUi
        public EventTrigger OnFocusLost = new EventTrigger();

        public void Init()
        {
            // Guards against subscribing the handlers twice.
            if(_isInited)
                return;

            NormalizedZoom = _startCameraInterpolator;

            if (InputHelper.InputMode == InputMode.Mouse)
            {
                _mouseController = _dragMouseInput;
                _mouseController.Init(this);
                _mouseController.OnDragBegan += OnDragBegan;
                _mouseController.OnDragBegan += OnInput;
                _mouseController.OnDragging += OnMouseDragging;
                _mouseController.OnInertialDragging += OnMouseInertialDragging;
                _mouseController.OnInertialDragEnded += OnCameraStopped;
                _mouseController.OnPinchEnded += OnCameraStopped;
            }
            else
            {
                // The controller's Init takes (maxZoom, minZoom), so touch zoom is clamped to
                // 0..1.
                _touchController.Init(1f, 0f);

                _touchController.OnDragBegan += OnDragBegan;
                _touchController.OnMovementEnded += OnCameraStopped;
                _touchController.OnInputBegan += OnInput;
            }

            _isInited = true;
        }

        public void Uninit()
        {
            this._isInited = false;
            if (InputHelper.InputMode == InputMode.Mouse)
            {
                // If mouse mode never set up the controller, this returns before Release, so the
                // events keep their subscribers.
                if (_mouseController == null)
                {
                    return;
                }

                _mouseController.OnDragBegan -= OnDragBegan;
                _mouseController.OnDragBegan -= OnInput;
                _mouseController.OnDragging -= OnMouseDragging;
                _mouseController.OnInertialDragging -= OnMouseInertialDragging;
                _mouseController.OnInertialDragEnded -= OnCameraStopped;
                _mouseController.OnPinchEnded -= OnCameraStopped;
            }
            else
            {
                _touchController.OnDragBegan -= OnDragBegan;
                _touchController.OnMovementEnded -= OnCameraStopped;
                _touchController.OnInputBegan -= OnInput;
            }
            
            Release();
        }

        /// <summary>
        /// Clears leftover touch inertia so the camera does not drift when the mode becomes active
        /// again.
        /// </summary>
        public void Activate()
        {
            _touchController.ResetMoveVelocity();
            _touchController.ResetZoomVelocity();
        }

        public float NormalizedZoom
        {
            get { return _cameraInterpolator; }
            // Every assignment immediately re-poses the cameras and re-clamps the rig.
            set
            {
                _cameraInterpolator = value;
                SetCameraPositionAccordingToInterpolation();
            }
        }

        public bool IsMovementMode
        {
            get { return _isMovementMode; }
            set
            {
                // Events fire only on real transitions.
                if (value == _isMovementMode)
                {
                    return;
                }

                _isMovementMode = value;
                if (value)
                {
                    // Starting manual movement cancels any running focus tween.
                    FocusStop();
                    OnTouchMoveStart.NullCheckInvoke();
                }
                else
                {
                    OnTouchMoveEnd.NullCheckInvoke();
                }
            }
        }

        protected void Update()
        {
            if (LocalMapModeHelper.IgnoreMovement)
                return;

            ModifiedPosition(_newPositionIfPossible);

            if (InputHelper.InputMode == InputMode.Mouse)
            {
                UpdateZoomWithMouse();
                CheckLimits();
            }
            else
            {
                _touchController.UpdateControlState();
                // The second argument is the reciprocal of the frame time, which the controller
                // takes as deltaTimeReversed.
                _touchController.UpdateCamera(Time.deltaTime, 1f / Time.deltaTime);
                CheckLimits();
            }
        }

        private void SetCameraPositionAccordingToInterpolation()
        {
            Transform hudCamera = CameraHudMenu;
            // The rotation is Slerped and the position Lerped by the same interpolator, so both
            // follow one zoom value.
            var rot = (Quaternion.Slerp(_nearCamera.localRotation, _farCamera.localRotation, _cameraInterpolator));
            TargetCamera.localRotation = rot;
            hudCamera.localRotation = rot;

            Transform mainCam = CameraHudMenu;
            var pos = (Vector3.Lerp(_nearCamera.localPosition, _farCamera.localPosition, _cameraInterpolator));
            TargetCamera.localPosition = pos;
            mainCam.localPosition = pos;

            // Re-clamps here because the limits box is itself interpolated by zoom.
            CheckLimits();
        }

        public void FocusOn(BuildingVisual buildingVisual, Action onFinish = null, bool force = false, bool showBuildingUI = true)
        {
            // Passing force skips the interaction check.
            if (!force && !LocalMapModeHelper.CanInterractWithObject(buildingVisual.BuildingEnum.ToString()))
            {
                return;
            }

            // Clears inertia so touch velocity does not fight the tween.
            _touchController.ResetMoveVelocity();
            _touchController.ResetZoomVelocity();
            Vector3 position = buildingVisual.CameraPivot.transform.position;

            FocusStop();
            _newPositionIfPossible = position;

            // When the current zoom is below the minimum focus zoom and rotation is enabled, the
            // target position is computed for the minimum zoom, e.g. 0.2 becomes 0.35. Otherwise
            // it is computed for the current zoom.
            bool dontHaveFarCamera = _cameraInterpolator < _minimumFocusCameraInterpolation;
            float resNormalizedZoom = dontHaveFarCamera && _rotateCameraAsWell ? _minimumFocusCameraInterpolation : _cameraInterpolator;
            Vector3 resVectorInCamera = ModifiedPositionForCameraInterpolation(position, resNormalizedZoom);
            _isInCustomMovement = true;
            _focusingTarget = buildingVisual;

            OnFocusStart.Publish(buildingVisual);

            // The distance picks the duration: more than 60 units uses 0.3 s, otherwise 0.15 s
            // with the default values.
            float distance = Vector3.Distance(transform.position, resVectorInCamera);

            float sequenceTime = distance > _menuQuickShowMaxDistance
                ? _cameraMovementSequenceTime
                : _cameraMovementSequenceMinTime;

            _cameraFocusOnSequence = DOTween.Sequence();
            // Paused while being built, then started by Play at the end.
            _cameraFocusOnSequence.Pause();
            _cameraFocusOnSequence.Append(DOTween.To(() => this.transform.position, value => this.transform.position = value, resVectorInCamera, sequenceTime)
                .SetEase(_cameraMovementEasing));

            //if camera do not have more far interpolation, we want to rotate camera with nlormal zoom, but with more far position
            if (_rotateCameraAsWell && dontHaveFarCamera)
            {
                // Keeps mouse-wheel zoom continuing from the zoom this focus ends at.
                _editorZoom = resNormalizedZoom;
                InsertZoomToAnimation(resNormalizedZoom, sequenceTime, ref _cameraFocusOnSequence);
            }

            // FocusStop kills the sequence without completing it, so a cancelled focus never
            // reaches this callback.
            _cameraFocusOnSequence.InsertCallback(sequenceTime * (1 - _menuShowTimeDifferencePercent),
                () =>
                {
                    _moveAnimationInProcess = false;
                    onFinish.NullCheckInvoke();
                    if (_focusingTarget != null)
                    {
                        OnFocused.Publish(_focusingTarget, showBuildingUI);
                        _focusingTarget = null;
                    }
                });

            _moveAnimationInProcess = true;
            _cameraFocusOnSequence.Play();
        }

        /// <summary>
        /// Joins position and rotation tweens toward the pose for normalizedZoom, in parallel with
        /// whatever the sequence already holds.
        /// </summary>
        private void InsertZoomToAnimation(float normalizedZoom, float time, ref Sequence sequence)
        {
            Vector3 resPos = Vector3.Lerp(_nearCamera.localPosition, _farCamera.localPosition, normalizedZoom);
            Quaternion resRot = Quaternion.Slerp(_nearCamera.localRotation, _farCamera.localRotation, normalizedZoom);
            sequence.Join(DOTween.To(() => TargetCamera.localPosition, value =>
            {
                Transform mainCam = TargetCamera;
                Transform hudCam = CameraHudMenu;
                var pos = value;
                hudCam.localPosition = pos;
                mainCam.localPosition = pos;
                // Recomputes the interpolator from the z coordinate on each tween step, so
                // NormalizedZoom and CheckLimits follow the animation.
                this._cameraInterpolator = Mathf.InverseLerp(_nearCamera.localPosition.z, _farCamera.localPosition.z,
                    TargetCamera.localPosition.z);
            }, resPos, time).SetEase(_cameraMovementEasing));
            sequence.Join(DOTween.To(() => TargetCamera.localRotation, value =>
            {
                TargetCamera.localRotation = CameraHudMenu.localRotation = value;
            }, resRot.eulerAngles, time).SetEase(_cameraMovementEasing));
        }
        
        /// <summary>
        /// Kills the previous zoom tween without completing it, so each wheel step restarts from
        /// the current pose and lasts 0.5 s.
        /// </summary>
        private void AnimateZoomTo(float normalizedZoom)
        {
            if (_zoomSequence != null)
            {
                _zoomSequence.Kill(false);
                _zoomSequence = null;
            }

            _zoomSequence = DOTween.Sequence();
            _zoomSequence.Pause();

            InsertZoomToAnimation(normalizedZoom, 0.5f, ref _zoomSequence);

            _zoomSequence.Play();
        }

        /// <summary>
        /// Averages the per-axis inverse lerps over the axes whose endpoints differ, and returns 0
        /// when none differ. For example, A (0,0,0), B (0,10,20) and P (0,5,10) give 0, 0.5 and 0.5
        /// over 2 axes, which is 0.5.
        /// </summary>
        private float InverseLerp(Vector3 pointA, Vector3 pointB, Vector3 pointInBetween)
        {
            var dx = Mathf.InverseLerp(pointA.x, pointB.x, pointInBetween.x);
            var dy = Mathf.InverseLerp(pointA.y, pointB.y, pointInBetween.y);
            var dz = Mathf.InverseLerp(pointA.z, pointB.z, pointInBetween.z);
            int dividerCount = 0;
            dividerCount = Mathf.Abs(pointA.x - pointB.x) <= Single.Epsilon ? dividerCount : dividerCount + 1;
            dividerCount = Mathf.Abs(pointA.y - pointB.y) <= Single.Epsilon ? dividerCount : dividerCount + 1;
            dividerCount = Mathf.Abs(pointA.z - pointB.z) <= Single.Epsilon ? dividerCount : dividerCount + 1;
            if (dividerCount == 0)
                return 0;

            return (dx + dy + dz) / dividerCount;
        }

        public void FocusStop()
        {
            if (_isInCustomMovement)
            {
                _cameraFocusOnSequence.Kill(false);
                _cameraFocusOnSequence = null;
                _moveAnimationInProcess = false;
                _focusingTarget = null;
            }

            _isInCustomMovement = false;
        }

        public void FocusLost()
        {
            // Suppressed while a focus has a pending OnFocused, so focus is not reported lost
            // mid-move.
            if (_focusingTarget != null)
                return;

            OnFocusLost.Publish();
        }

        private void OnDisable()
        {
            FocusStop();
        }

        /// <summary>
        /// Clearing the events here replaces the triggers with empty ones, so later Publish calls
        /// reach no old subscribers.
        /// </summary>
        private void Release()
        {
            _focusingTarget = null;
            OnFocusStart = new EventTrigger<BuildingVisual>();
            OnFocused = new EventTrigger<BuildingVisual, bool>();
            OnFocusLost = new EventTrigger();
            // Setting the C# events to null drops all their handlers.
            OnTouchMoveStart = null;
            OnTouchMoveEnd = null;
        }

        private Vector3 ModifiedPosition(Vector3 newPositionIfPossible)
        {
            return ModifiedPositionForCamera(newPositionIfPossible, TargetCamera);
        }

        private Vector3 ModifiedPositionForFarCamera(Vector3 newPositionIfPossible)
        {
            return ModifiedPositionForCamera(newPositionIfPossible, _farCamera);
        }

        private Vector3 ModifiedPositionForCameraInterpolation(Vector3 newPositionIfPossible,
            float cameraInterpolator)
        {
            // Poses the scratch transform at the requested zoom so that the ray is cast from where
            // the camera will be, not where it is now.
            _configurableCamera.localRotation =
                Quaternion.Slerp(_nearCamera.localRotation, _farCamera.localRotation, cameraInterpolator);
            _configurableCamera.localPosition =
                Vector3.Lerp(_nearCamera.localPosition, _farCamera.localPosition, cameraInterpolator);
            return ModifiedPositionForCamera(newPositionIfPossible, _configurableCamera);
        }

        /// <summary>
        /// Returns the rig position that makes this camera's view ray hit newPositionIfPossible. It
        /// casts the camera forward ray onto a horizontal plane at the target's height, then
        /// subtracts the horizontal offset from the rig to the hit point. For example, with the rig
        /// at (0,0,0) looking at (0,0,10), target (5,y,20) gives (5,0,10). The result's y is always
        /// 0.
        /// </summary>
        private Vector3 ModifiedPositionForCamera(Vector3 newPositionIfPossible, Transform cameraTransform)
        {
            Vector3 newPositionWithoutRotation = new Vector3(newPositionIfPossible.x, 0, newPositionIfPossible.z);

            float raycastDist;
            Plane groundPlane = new Plane(Vector3.up, newPositionIfPossible);
            Ray ray = new Ray(cameraTransform.position, cameraTransform.forward);
            groundPlane.Raycast(ray, out raycastDist);
            var hitPos = ray.GetPoint(raycastDist);
            Debug.DrawRay(cameraTransform.position, cameraTransform.forward * raycastDist, Color.red);
            Vector3 movementForCamera = new Vector3(-this.transform.position.x + hitPos.x, 0,
                -this.transform.position.z + hitPos.z);

            Vector3 resPos = new Vector3(newPositionWithoutRotation.x - movementForCamera.x, 0,
                newPositionWithoutRotation.z - movementForCamera.z);
            return resPos;
        }


        private bool CheckLimits()
        {
            if (ScrollLimits == null)
            {
                return false;
            }

            if (ScrollLimitsFar != null && ScrollLimitsNear != null)
            {
                // The limits box is interpolated between the near and far boxes by the same zoom
                // value.
                ScrollLimits.center = Vector3.Lerp(ScrollLimitsNear.center, ScrollLimitsFar.center, _cameraInterpolator);
                ScrollLimits.size = Vector3.Lerp(ScrollLimitsNear.size, ScrollLimitsFar.size, _cameraInterpolator);
            }

            var position = transform.position;
            Vector3 squareSize = ScrollLimits.size / 2f;

            // Clamping is done in the limits transform's local space.
            position = ScrollLimits.transform.InverseTransformPoint(position);

            // normalizedZ is 0 at the box's z centre and 1 at a z edge. Its cosine turns this into
            // 1 at the centre and 0 at the edge, so xAddSize goes from 0 to -_xCircZone. For
            // example, a half-width of 300 at normalizedZ 0.5 gives cos(pi/4) of about 0.707, so
            // the limit is 300 - 29.3, about 270.7.
            float normalizedZ = Mathf.Clamp(Mathf.Abs(ScrollLimits.center.z - position.z) / squareSize.z, 0f, 1f);
            float zZone = Mathf.Cos(normalizedZ * (Mathf.PI / 2f));
            float xAddSize = _xCircZone * (Mathf.Abs(zZone) - 1f);

            float maxAbsX = squareSize.x + xAddSize;
            position.x = Mathf.Clamp(position.x, -maxAbsX + ScrollLimits.center.x, maxAbsX + ScrollLimits.center.x);
            position.z = Mathf.Clamp(position.z, -squareSize.z + ScrollLimits.center.z, squareSize.z + ScrollLimits.center.z);
            var position1 = transform.position;
            Vector3 resPos = ScrollLimits.transform.TransformPoint(position);
            transform.position = resPos;

            return !(position1.x - resPos.x > 0.1) || !(position1.z - resPos.z > 0.1);
        }

        private void UpdateZoomWithMouse()
        {
            // Wheel input over UI other than the background is ignored.
            if (QUATELORSystem.IsOverUIExceptBackground)
            {
                return;
            }

            float mouseWheel = UnityEngine.Input.GetAxis("Mouse ScrollWheel");

            if (_editorZoom < 0)
            {
                _editorZoom = _cameraInterpolator;
            }

            if (Mathf.Abs(mouseWheel) > 0)
            {
                // The wheel is ignored while a focus tween plays, so the two animations don't
                // fight. Each step adds wheel * _zoomSensitivity to the zoom, clamped to 0..1, so
                // a positive wheel value moves toward the far pose.
                if (_cameraFocusOnSequence == null || !_cameraFocusOnSequence.IsPlaying())
                {
                    _editorZoom = Mathf.Clamp(_editorZoom + mouseWheel * _zoomSensitivity, 0, 1);
                    AnimateZoomTo(_editorZoom);
                    OnTouchMoveStart.NullCheckInvoke();
                }
            }
        }

        private void OnDragBegan()
        {
            if (QUATELORSystem.IsOverUIExceptBackground)
            {
                return;
            }

            // A drag that starts over UI or while input animation is locked does not enter
            // movement mode.
            if (UICamera.InputAnimationLocked)
            {
                return;
            }

            IsMovementMode = true;
        }

        private void OnCameraStopped()
        {
            IsMovementMode = false;
        }

        private void OnMouseDragging(Vector2 touchPosition, Vector2 lastTouchPosition)
        {
            if (!enabled)
            {
                return;
            }

            var vertical = 0f;
            var horizontal = 0f;

            // Movement comes from the keyboard axes, and only in movement mode. Vertical moves
            // along local z, and horizontal is negated.
            if (IsMovementMode)
            {
                vertical = UnityEngine.Input.GetAxis("Vertical");
                horizontal = -UnityEngine.Input.GetAxis("Horizontal");
            }

            transform.Translate(horizontal, 0, vertical);

            QUATELORHelper.UnlockFps();
        }

        private void OnMouseInertialDragging(Vector2 delta)
        {
            // Movement mode ends as soon as inertial dragging takes over.
            IsMovementMode = false;
        }

        private void OnInput()
        {
            if (UICamera.InputAnimationLocked)
            {
                return;
            }

            // The false-then-true pair restarts movement mode. If it was already on,
            // OnTouchMoveEnd and then OnTouchMoveStart fire, and the true step always calls
            // FocusStop.
            IsMovementMode = false;
            IsMovementMode = true;
        }

    }
}
