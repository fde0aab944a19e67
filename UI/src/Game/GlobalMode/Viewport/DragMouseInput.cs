/*
 * Turns the left mouse button and scroll wheel into drag, inertia and pinch-end events for the
 * global map. Update is skipped in tutorial mode or while the post-pinch timer runs; otherwise
 * UpdateDrag runs with a flag saying whether the pointer is over UI. A press not over UI starts a
 * drag, holding the button moves it, and releasing with a nonzero last-frame speed hands over to
 * the InertiaMovement coroutine. Each frame's speed goes into a fixed-size queue, whose average
 * sets the starting inertia speed. Pinch values come from the scroll wheel through static members,
 * so all instances share them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Client.UserGalaxy.QuadTree;
using Core;
using Game.Common;
using Game.Common.Input;
using SA.Shared.Client;
using SA.Shared.Logic.Utilities;
using UnityEngine;
using MainApplication = Core.MainApplication;

namespace Game.GlobalMode.Viewport
{
    public class DragMouseInput : MonoBehaviour
    {
        public enum DragState
        {
            Idle,
            Dragging,
            Inertia
        }

        public enum PinchState
        {
            Normal,
            Inertia
        }

        public interface IViewport
        {
            float NormalizedZoom { get; }
        }

        public event Action OnDragBegan = () => { };
        public event Action<Vector2, Vector2> OnDragging = (touchPosition, lastTouchposition) => { };
        public event Action<Vector2> OnInertialDragging = (delta) => { };

        public event Action OnInertialDragEnded = () => { };
        public event Action OnDragEnded = () => { };
        public event Action OnPinchEnded = () => { };

        /// <summary>
        /// Static and overwritten by every GetPinch call, so it holds the most recent scroll
        /// reading from any caller.
        /// </summary>
        private static float _lastPinchValue;
        private Vector2 _lastTouchPosition;
        private FixedSizeQueue<float> _speedQueue;

        public DragState CurrentDragState { get; private set; }

        private Vector2 _lastDragDir;
        private float _inertiaSpeed;
        private float _lastDragSpeed;
        private float _postPinchTimer;

        private IViewport _viewport;

        public void Init(IViewport viewport)
        {
            _viewport = viewport;
        }

        protected void Awake()
        {
            _speedQueue = new FixedSizeQueue<float>(ClientGameParams.Instance.DragSpeedQueueSize);
        }

        protected void Update()
        {
            if (Client.Wrappers.Tutorial.TutorialHelper.IsInTutorialMode)
            {
                return;
            }

            if (_postPinchTimer > 0)
            {
                _postPinchTimer -= Time.deltaTime;
                return;
            }

            UpdateDrag(QUATELOR.QUATELORSystem.IsOverUIExceptBackground);
        }

        private void UpdateDrag(bool overUI)
        {
            // A press over UI starts no drag; later move and release frames then do nothing,
            // because they check for the Dragging state.
            if (IsTouchBegan && !overUI)
            {
                var touchPos = GetTouchPosition();

                CurrentDragState = DragState.Dragging;
                _lastTouchPosition = touchPos;
                OnDragBegan();
                _lastDragSpeed = 0;
            }
            else if (IsTouchEnded)
            {
                if (CurrentDragState == DragState.Dragging)
                {
                    OnDragEnded();
                    // Uses only the final move frame's speed: holding the mouse still before
                    // release gives 0 and skips inertia.
                    if (_lastDragSpeed > 0)
                    {
                        StartCoroutine(InertiaMovement());
                    }
                    else
                    {
                        CurrentDragState = DragState.Idle;
                        OnInertialDragEnded();
                    }
                }

                // Reset so this frame queues 0 and the next drag starts from rest.
                _lastDragSpeed = 0;
            }
            else if (IsTouchMoved)
            {
                if (CurrentDragState == DragState.Dragging)
                {
                    var touchPos = GetTouchPosition();
                    var delta = touchPos - _lastTouchPosition;
                    var deltaMag = delta.magnitude;
                    // Speed is in screen pixels per second, e.g. 12 px in 0.02 s gives 600; it is
                    // updated even when the move is below the threshold.
                    _lastDragSpeed = deltaMag / Time.deltaTime;

                    // Sub-threshold jitter leaves the last position and direction unchanged, so
                    // the direction never becomes the zero vector that normalizing a zero delta
                    // gives.
                    if (Math.Abs(deltaMag) > 0.001f)
                    {
                        OnDragging(touchPos, _lastTouchPosition);
                        _lastDragDir = delta.normalized;
                        _lastTouchPosition = touchPos;
                    }
                }
            }

            // Enqueued every frame, zeros included, so the inertia average covers only the most
            // recent frames, with queue size from ClientGameParams.
            _speedQueue.Enqueue(_lastDragSpeed);

            // Copied before IsPinchEnded runs, because evaluating it calls GetPinch, which
            // overwrites _lastPinchValue with this frame's reading.
            float lastPinch = _lastPinchValue;
            if (IsPinchEnded)
            {
                // Zoom is sent as a whole percent, e.g. NormalizedZoom 0.37 gives 37, or 0 when no
                // viewport was given.
                int zoom = _viewport != null
                    ? ((int) (_viewport.NormalizedZoom * 100f))
                    : 0;
                
                MainApplication.Instance.Analytics.Input.OnPinch(((int) lastPinch), zoom);
                OnPinchEnded.NullCheckInvoke();
            }
        }

        private IEnumerator InertiaMovement()
        {
            // Starts from the queue average, e.g. recent speeds 200, 400, 600 and 800 give 400.
            _inertiaSpeed = _speedQueue.GetAverage();
            CurrentDragState = DragState.Inertia;

            // Speed drops by DragFriction per second, e.g. 400 with friction 1000 ends after about
            // 0.4 s. A new press sets Dragging and ends the loop early.
            while (_inertiaSpeed > 0 && CurrentDragState == DragState.Inertia)
            {
                // Each step moves along the last drag direction by speed times frame time, e.g.
                // 400 px/s over 0.02 s is 8 px.
                OnInertialDragging(_lastDragDir * _inertiaSpeed * Time.deltaTime);
                _speedQueue.Enqueue(_inertiaSpeed);
                _inertiaSpeed -= ClientGameParams.Instance.DragFriction * Time.deltaTime;
                yield return null;
            }

            // When inertia was cut short by a new drag, OnInertialDragEnded is not raised and the
            // state is left as the new drag set it.
            if (CurrentDragState != DragState.Inertia)
            {
                yield break;
            }

            CurrentDragState = DragState.Idle;
            OnInertialDragEnded();
            _inertiaSpeed = 0;
        }

        static Vector2 GetTouchPosition()
        {
            return Input.mousePosition;
        }

        public static bool IsTouchBegan
        {
            get { return Input.GetMouseButtonDown(0); }
        }

        public static bool IsTouchEnded
        {
            get { return Input.GetMouseButtonUp(0); }
        }

        public static bool IsTouchMoved
        {
            get { return Input.GetMouseButton(0); }
        }

        public static bool IsPinchEnded
        {
            // The left operand reads last frame's value before GetPinch replaces it, so this is
            // true on the first frame with no scroll after a frame that had scroll.
            get { return Math.Abs(_lastPinchValue) > 0.001f && Math.Abs(GetPinch()) < 0.001f; }
        }

        public static float GetPinch()
        {
            _lastPinchValue = 0f;

            float mouseInput = Input.GetAxis("Mouse ScrollWheel");

            // Every platform other than the Windows editor uses the Mac coefficient.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                _lastPinchValue = mouseInput * ClientGameParams.Instance.WinEditorPinchCoef;
            }
            else
            {
                _lastPinchValue = mouseInput * ClientGameParams.Instance.MacEditorPinchCoef;
            }

            return _lastPinchValue;
        }
    }
}
