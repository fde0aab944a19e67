// Stand-in for UnityEngine.Input (touches, mouse, keys, gyro): plain state that a host may set; no device is read. A host may
// also queue a tap, a drag or pinch (Swipe) or a key press (Tap, Swipe, PressKey): the engine loop sets the state they leave over the frames they take.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum TouchType { Direct, Indirect, Stylus }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public TouchType type { get; set; }
        public float pressure { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadPeriod, KeypadDivide,
        KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals, UpArrow, DownArrow, RightArrow, LeftArrow, Insert, Home, End,
        PageUp, PageDown, F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, LeftCommand = 310, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Vector3 rotationRate { get; set; }
        public Vector3 rotationRateUnbiased { get; set; }
        public Vector3 gravity { get; set; } = new Vector3(0, -1, 0);
        public Vector3 userAcceleration { get; set; }
        public Quaternion attitude { get; set; } = Quaternion.identity;
        public float updateInterval { get; set; }
    }

    public static class Input
    {
        /// <summary>Touches of the current frame (a host may fill them).</summary>
        public static readonly List<Touch> Touches = new List<Touch>();
        /// <summary>Keys and mouse buttons held / pressed / released this frame (a host may fill them).</summary>
        public static readonly HashSet<KeyCode> KeysHeld = new HashSet<KeyCode>(), KeysDown = new HashSet<KeyCode>(), KeysUp = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }
        public static bool mousePresent => true;
        public static bool touchSupported => true;
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; }
        public static int touchCount => Touches.Count;
        public static Touch[] touches => Touches.ToArray();
        public static Touch GetTouch(int index) => Touches[index];
        public static Gyroscope gyro { get; } = new Gyroscope();
        public static Vector3 acceleration { get; set; }
        public static bool anyKey => KeysHeld.Count > 0;
        public static bool anyKeyDown => KeysDown.Count > 0;
        public static string inputString { get; set; } = "";
        public static IMECompositionMode imeCompositionMode { get; set; }
        public static string compositionString => "";
        public static Vector2 compositionCursorPos { get; set; }

        public static bool GetKey(KeyCode k) => KeysHeld.Contains(k);
        public static bool GetKeyDown(KeyCode k) => KeysDown.Contains(k);
        public static bool GetKeyUp(KeyCode k) => KeysUp.Contains(k);
        public static bool GetKey(string k) => false;
        public static bool GetKeyDown(string k) => false;
        public static bool GetKeyUp(string k) => false;
        public static bool GetMouseButton(int b) => KeysHeld.Contains(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonDown(int b) => KeysDown.Contains(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => KeysUp.Contains(KeyCode.Mouse0 + b);
        public static bool GetButton(string name) => false;
        public static bool GetButtonDown(string name) => false;
        public static bool GetButtonUp(string name) => false;
        public static float GetAxis(string name) => Axes.TryGetValue(name, out var v) ? v : 0f;
        public static float GetAxisRaw(string name) => GetAxis(name);
        public static void ResetInputAxes() => Axes.Clear();

        static readonly Queue<Action> s_Frames = new Queue<Action>();
        static bool s_Queued;

        /// <summary>Host: one finger (and the mouse) touches the screen at pos for one frame (Began, mouse button 0
        /// down) and lifts in the next (Ended, button up); the frame after holds no touch.</summary>
        public static void Tap(Vector2 pos)
        {
            s_Frames.Enqueue(() =>
            {
                mousePosition = pos; KeysDown.Add(KeyCode.Mouse0); KeysHeld.Add(KeyCode.Mouse0);
                Touches.Add(new Touch { fingerId = 0, position = pos, rawPosition = pos, tapCount = 1, phase = TouchPhase.Began, pressure = 1 });
            });
            s_Frames.Enqueue(() =>
            {
                mousePosition = pos; KeysHeld.Remove(KeyCode.Mouse0); KeysUp.Add(KeyCode.Mouse0);
                Touches.Add(new Touch { fingerId = 0, position = pos, rawPosition = pos, tapCount = 1, phase = TouchPhase.Ended, deltaTime = Time.deltaTime });
            });
        }

        /// <summary>Host: fingers move over the screen together, one frame for each step: each finger goes from its start to its
        /// end point (Began in the first frame, Moved in between, Ended in the last); the frame after holds no touch. One
        /// finger drags, two pinch.</summary>
        public static void Swipe(Vector2[] from, Vector2[] to, int steps)
        {
            for (var step = 0; step <= steps; step++)
            {
                var t = (float)step / steps;
                var phase = step == 0 ? TouchPhase.Began : step == steps ? TouchPhase.Ended : TouchPhase.Moved;
                var points = from.Select((f, i) => f + (to[i] - f) * t).ToArray();
                var last = from.Select((f, i) => f + (to[i] - f) * Math.Max(0f, (float)(step - 1) / steps)).ToArray();
                s_Frames.Enqueue(() =>
                {
                    mousePosition = points[0];
                    for (var i = 0; i < points.Length; i++)
                        Touches.Add(new Touch { fingerId = i, position = points[i], rawPosition = points[i], deltaPosition = points[i] - last[i],
                            deltaTime = Time.deltaTime, phase = phase, pressure = 1 });
                });
            }
        }

        /// <summary>Host: a key goes down in one frame and up in the next.</summary>
        public static void PressKey(KeyCode k)
        {
            s_Frames.Enqueue(() => { KeysDown.Add(k); KeysHeld.Add(k); });
            s_Frames.Enqueue(() => { KeysHeld.Remove(k); KeysUp.Add(k); });
        }

        /// <summary>Called by the engine loop before a frame's updates: the queued state of this frame replaces the last one's.</summary>
        internal static void NextFrame()
        {
            if (!s_Queued && s_Frames.Count == 0) return;
            Touches.Clear(); KeysDown.Clear(); KeysUp.Clear();
            s_Queued = s_Frames.Count > 0;
            if (s_Queued) s_Frames.Dequeue()();
        }
    }

    public enum IMECompositionMode { Auto, On, Off }
}
