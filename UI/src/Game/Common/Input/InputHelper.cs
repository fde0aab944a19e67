/*
 * Static per-frame input state. GetInfo records whether a single touch, or the left mouse button,
 * has moved from where it started, and adds up its drag vector. DragThresholdCrossed and GetTapNew
 * read that state to tell a tap from a drag, so they reflect only what the latest GetInfo call
 * saw. All fields are static and shared by every caller.
 */
using SA.Shared.Logic.Utilities;
using UnityEngine;

namespace Game.Common.Input
{
    public class InputHelper
    {
        #region fields

        // ReSharper disable once InconsistentNaming
        public static float AndroidTestDragCoefficient = 1f;
        /// <summary>
        /// Set once the pointer moves more than 0.1 px on either axis from its start; cleared on
        /// release and whenever the touch count is not one.
        /// </summary>
        public static bool Moved;
        public static bool LastTouchWasOverButton;

        static private float _lerpDistance;
        static private float _distance;
        private const float SmoothTime = 2f;

        /// <summary>
        /// Measured in inches, since it is compared with a pixel length divided by Screen.dpi: at
        /// 320 dpi it equals 6.4 px.
        /// </summary>
        private const float _dragThreshold = 0.02f;
        private static Vector2 _dragVector = Vector2.zero;
        /// <summary>
        /// Keeps the drag total after release, so a tap check on the release frame still sees the
        /// drag.
        /// </summary>
        private static Vector2 _lastDragVector = Vector2.zero;

        private static Vector2 _originalClickPosition;
        /// <summary>
        /// Read once, when the class is first initialized.
        /// </summary>
        private static readonly float ScreenDpi = Screen.dpi;

        #endregion

        /// <summary>
        /// True while more than one touch is down, which makes DragThresholdCrossed report true.
        /// </summary>
        private static bool _dragThresholdException = false;

        #region properties

        /// <summary>
        /// Returns Touch, so GetInfo and GetTapNew take their touch branches.
        /// </summary>
        public static Game.GlobalMode.InputMode InputMode
        {
            get
            {
                return GlobalMode.InputMode.Touch;
            }
        }

        public static GlobalMode.InputDevice Device
        {
            get
            {
                return GlobalMode.InputDevice.Android;
            }
        }

        #endregion

        public static void GetInfo()
        {
            if (InputMode == GlobalMode.InputMode.Touch)
            {
                int touchCount = UnityEngine.Input.touchCount;

                // Two or more touches set the exception flag and zero touches clear it; neither
                // case tracks a drag.
                if (touchCount != 1)
                {
                    if (UnityEngine.Input.touchCount > 1)
                    {
                        _dragThresholdException = true;
                    }
                    else
                    {
                        _dragThresholdException = false;
                    }
                    
                    Moved = false;
                    return;
                }

                Touch touch = UnityEngine.Input.GetTouch(0);
                
                if (touch.phase == TouchPhase.Began)
                {
                    _originalClickPosition = UnityEngine.Input.mousePosition;
                    LastTouchWasOverButton = false;
                    // An exception from UICamera.isOverButton is swallowed and leaves the flag
                    // false.
                    try
                    {
                        LastTouchWasOverButton = UICamera.isOverButton;
                    }
                    catch (System.Exception)
                    {
                    }
                    _dragVector = Vector2.zero;

                }

                if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                {
                    
                    Vector3 pos = UnityEngine.Input.mousePosition;
                    if (Mathf.Abs(pos.x - _originalClickPosition.x) > 0.1 ||
                        Mathf.Abs(pos.y - _originalClickPosition.y) > 0.1)
                    {
                        Moved = true;
                    }

                    // Adds this frame's touch movement to the gesture total.
                    _dragVector += touch.deltaPosition;
                    _lastDragVector = _dragVector;
                }

                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    Moved = false;
                    _lastDragVector = _dragVector;
                    _dragVector = Vector3.zero;
                }
            }
            else if (InputMode == GlobalMode.InputMode.Mouse)
            {
                if (UnityEngine.Input.GetMouseButtonDown(0))
                {
                    _originalClickPosition = UnityEngine.Input.mousePosition;
                    LastTouchWasOverButton = false;
                    try
                    {
                        LastTouchWasOverButton = UICamera.isOverButton;
                    }
                    catch (System.Exception)
                    {
                    }
                    _dragVector = Vector2.zero;
                }

                if (UnityEngine.Input.GetMouseButton(0))
                {
                    Vector3 pos = UnityEngine.Input.mousePosition;
                    if (Mathf.Abs(pos.x - _originalClickPosition.x) > 0.1 ||
                        Mathf.Abs(pos.y - _originalClickPosition.y) > 0.1)
                    {
                        Moved = true;
                    }

                    // Mouse drag delta from the input axes, with the horizontal axis negated.
                    Vector2 delta = new Vector2(-UnityEngine.Input.GetAxis("Horizontal"),UnityEngine.Input.GetAxis("Vertical"));
                    
                    _dragVector += delta;
                    _lastDragVector = _dragVector;
                }

                if (UnityEngine.Input.GetMouseButtonUp(0))
                {
                    Moved = false;
                    _lastDragVector = _dragVector;
                    _dragVector = Vector2.zero;
                }
            }
        }

        /// <summary>
        /// The drag length in pixels divided by dpi, compared with the inch threshold; more than
        /// one touch also counts as crossed.
        /// </summary>
        public static bool DragThresholdCrossed()
        {
            return _lastDragVector.magnitude / ScreenDpi >= _dragThreshold || _dragThresholdException;
        }

        /// <summary>
        /// Returns true only on the release frame of a lone touch, or on mouse-up, when the drag
        /// threshold was not crossed.
        /// </summary>
        public static bool GetTapNew(bool cancelOnDrag = true)
        {
            if (InputMode == GlobalMode.InputMode.Touch)
            {
                if (UnityEngine.Input.touchCount != 1 || UnityEngine.Input.GetTouch(0).phase != TouchPhase.Ended)
                {
                    return false;
                }
            }
            else if (InputMode == GlobalMode.InputMode.Mouse)
            {
                if (!UnityEngine.Input.GetMouseButtonUp(0))
                {
                    return false;
                }
            }

            // In any case if drag occured - tap shoudld be ignored..
            if (cancelOnDrag && DragThresholdCrossed())
            {
                return false;
            }

            return !DragThresholdCrossed();
        }
    }
}
