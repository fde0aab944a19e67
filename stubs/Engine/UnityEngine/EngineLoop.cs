// Stand-in for Unity's player loop (the engine's frame driver). The host program drives the game with it:
//   EngineLoop.DataRoot = "/some/folder";          // Application.dataPath/persistentDataPath/... and Resources.Root live under it
//   Resources.Root = "/project/Resources";          // optional: where Resources.Load reads text assets (Resources.Provider: a hook for any asset)
//   EngineLoop.BuildScene = name => { ... };        // called by SceneManager.LoadScene(Async) to build that scene's objects
//   EngineLoop.Step();  / EngineLoop.Step(dt);     // one frame: Start, FixedUpdate, Update, coroutines, tweens, LateUpdate, end of frame, destroys
//   EngineLoop.Run(seconds);                        // frames of FrameTime until the time is spent or Application.Quit was called
//   EngineLoop.NewPrefab("Name");                  // a prefab (asset object: not in the scene, its components sleep until Instantiate)
//   EngineLoop.SendToAll("OnApplicationPause", true); // a message to every live component (pause/focus from the host)
//   EngineLoop.RealTime = true;                     // Run/RunUntil then pace the frames by the wall clock (for network waits)
// Messages (Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit ...) are found by reflection.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static string s_DataRoot;
        /// <summary>Folder under which Application's paths (Data, Persistent, Cache, StreamingAssets) live.</summary>
        public static string DataRoot
        {
            get => s_DataRoot ?? (s_DataRoot = Path.Combine(Path.GetTempPath(), "engine-host"));
            set => s_DataRoot = value;
        }
        /// <summary>Scene hook: builds the named scene's objects (called by SceneManager.LoadScene/LoadSceneAsync).</summary>
        public static Action<string> BuildScene;
        /// <summary>Scene names by build index, for SceneManager.LoadScene(int).</summary>
        public static string[] SceneNames = new string[0];
        /// <summary>Length of a frame for Step() and Run().</summary>
        public static float FrameTime = 1f / 60f;
        /// <summary>When set, Run and RunUntil wait out each frame's time on the wall clock instead of running frames back to back.</summary>
        public static bool RealTime;
        public static bool QuitRequested { get; internal set; }
        /// <summary>Raised once per frame after the coroutines (the tweens and timers of the stand-ins run here).</summary>
        public static event Action Ticked;

        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Timer> s_Timers = new List<Timer>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly ConcurrentQueue<Action> s_Posted = new ConcurrentQueue<Action>();
        static float s_FixedAccum;
        static bool s_InFrame;

        class Timer { public float At, Repeat; public Action Action; public Object Owner; public string Name; }

        /// <summary>Runs an action on the loop's thread during the next frame (used by HTTP completions).</summary>
        public static void Post(Action a) => s_Posted.Enqueue(a);

        static int s_MainThread = System.Threading.Thread.CurrentThread.ManagedThreadId;
        /// <summary>Whether the caller runs on the thread that drives the frames.</summary>
        public static bool IsMainThread => System.Threading.Thread.CurrentThread.ManagedThreadId == s_MainThread;

        /// <summary>A prefab: a GameObject that lives outside the scene (no messages) until it is instantiated.</summary>
        public static GameObject NewPrefab(string name) => new GameObject(name, true);

        /// <summary>Sends a message (e.g. OnApplicationPause, OnApplicationFocus) to every awake component of the live objects.</summary>
        public static void SendToAll(string message, object arg = null)
        {
            foreach (var go in GameObject.s_Live.ToArray())
                foreach (var c in go.m_Components.ToArray()) if (c.m_Awoken && !c.m_Destroyed) Send(c, message, arg);
        }

        public static void Step() => Step(FrameTime);
        public static void Step(float dt)
        {
            if (QuitRequested) { Quit(); return; }
            s_MainThread = System.Threading.Thread.CurrentThread.ManagedThreadId;
            s_InFrame = true;
            try
            {
                Time.Advance(dt);
                Input.NextFrame();
                while (s_Posted.TryDequeue(out var a)) Guard(a);
                SceneManagement.SceneManager.ProcessLoads();
                CallStarts();
                s_FixedAccum += Time.deltaTime;
                int fixedSteps = 0;
                while (s_FixedAccum >= Time.fixedDeltaTime && fixedSteps++ < 8)
                {
                    s_FixedAccum -= Time.fixedDeltaTime;
                    Broadcast("FixedUpdate");
                    ResumeCoroutines(c => c.m_Wait is WaitForFixedUpdate);
                }
                Broadcast("Update");
                ResumeCoroutines(ReadyAfterUpdate);
                RunTimers();
                Guard(() => Ticked?.Invoke());
                Broadcast("LateUpdate");
                ResumeCoroutines(c => c.m_Wait is WaitForEndOfFrame);
                FlushDestroys();
            }
            finally { s_InFrame = false; }
            if (QuitRequested) Quit();
        }

        /// <summary>Runs frames for the given (game) seconds; returns false when the application quit.</summary>
        public static bool Run(float seconds)
        {
            var end = Time.unscaledTime + seconds;
            while (!QuitRequested && Time.unscaledTime < end - 1e-6f) PacedStep();
            return !QuitRequested;
        }

        /// <summary>Runs frames until the condition holds (true) or the seconds are spent / the application quit (false).</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            var end = Time.unscaledTime + maxSeconds;
            while (!condition())
            {
                if (QuitRequested || Time.unscaledTime >= end) return false;
                PacedStep();
            }
            return true;
        }

        static void PacedStep()
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            Step(FrameTime);
            if (RealTime) { var left = FrameTime - (float)sw.Elapsed.TotalSeconds; if (left > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(left)); }
        }

        /// <summary>Destroys every object and clears the loop (between runs of a host).</summary>
        public static void Reset()
        {
            foreach (var go in GameObject.s_Live.ToArray()) if (go.transform.parent == null) go.DestroyNow();
            s_Coroutines.Clear(); s_Timers.Clear(); s_DestroyQueue.Clear();
            while (s_Posted.TryDequeue(out _)) { }
            QuitRequested = false; s_QuitDone = false;
            Time.Reset();
        }

        static bool s_QuitDone;
        static void Quit()
        {
            if (s_QuitDone) return;
            s_QuitDone = true;
            foreach (var go in GameObject.s_Live.ToArray())
                foreach (var c in go.m_Components.ToArray()) if (c.m_Awoken) Send(c, "OnApplicationQuit");
            Application.RaiseQuitting();
        }

        static void Guard(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }

        // ---- lifecycle
        internal static void Wake(Component c)
        {
            if (c.m_Destroyed) return;
            if (!c.m_Awoken) { c.m_Awoken = true; Send(c, "Awake"); }
            if (c.m_Destroyed || c.gameObject == null || !c.gameObject.activeInHierarchy) return;
            if ((!(c is Behaviour b) || b.enabled) && !c.m_EnabledCalled)
            {
                c.m_EnabledCalled = true;
                Send(c, "OnEnable");
            }
        }

        internal static void UpdateEnabled(Behaviour b)
        {
            if (b.enabled) Wake(b);
            else if (b.m_EnabledCalled) { b.m_EnabledCalled = false; Send(b, "OnDisable"); }
        }

        static IEnumerable<Component> Running()
        {
            foreach (var go in GameObject.s_Live.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.m_Components.ToArray())
                    if (!c.m_Destroyed && c.m_Awoken && c.m_EnabledCalled) yield return c;
            }
        }

        static void CallStarts()
        {
            foreach (var c in Running().ToArray())
                if (!c.m_Started && !c.m_Destroyed && c.m_EnabledCalled) { c.m_Started = true; Send(c, "Start"); }
        }

        static void Broadcast(string message)
        {
            foreach (var c in Running().ToArray())
            {
                if (c.m_Destroyed || !c.m_EnabledCalled) continue;
                if (!c.m_Started) { c.m_Started = true; Send(c, "Start"); if (c.m_Destroyed || !c.m_EnabledCalled) continue; }
                Send(c, message);
            }
        }

        // ---- messages by reflection
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue((type, name), out var m)) return m;
                for (var t = type; t != null && m == null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                    foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1) { m = mi; if (mi.GetParameters().Length == 0) break; }
                return s_Methods[(type, name)] = m;
            }
        }

        /// <summary>Calls a message method on the target if it has one; returns whether it had.</summary>
        internal static bool Send(object target, string name, object arg = null)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            try
            {
                var ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
                var r = m.Invoke(target, args);
                if (r is IEnumerator e && target is MonoBehaviour mb && mb.gameObject != null && mb.gameObject.activeInHierarchy) StartCoroutine(mb, e, null);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        // ---- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = name };
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in s_Coroutines.ToArray()) if (c.m_Owner == (object)owner && which(c)) c.Stop();
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        static bool ReadyAfterUpdate(Coroutine c)
        {
            switch (c.m_Wait)
            {
                case null: return c.m_WaitFrame < Time.frameCount;
                case WaitForSeconds _: return Time.time >= c.m_WaitUntil;
                case Coroutine other: return other.m_Done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction y: return !y.keepWaiting;
                default: return false;
            }
        }

        static void ResumeCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                var owner = c.m_Owner;
                if (owner is null || owner.m_Destroyed || owner.gameObject == null || !owner.gameObject.activeInHierarchy) { c.Stop(); continue; }
                if (ready(c)) Advance(c);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        static void Advance(Coroutine c)
        {
            while (!c.m_Done && c.m_Stack.Count > 0)
            {
                var top = c.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.Stop(); return; }
                if (c.m_Done) return;
                if (!moved) { c.m_Stack.Pop(); continue; }
                var y = top.Current;
                switch (y)
                {
                    case null:
                        c.m_Wait = null; c.m_WaitFrame = Time.frameCount; return;
                    case WaitForSeconds w:
                        c.m_Wait = w; c.m_WaitUntil = Time.time + w.m_Seconds; return;
                    case WaitForEndOfFrame _:
                    case WaitForFixedUpdate _:
                        c.m_Wait = y; return;
                    case Coroutine other:
                        if (other.m_Done) continue;
                        c.m_Wait = other; return;
                    case AsyncOperation op:
                        if (op.isDone) continue;
                        c.m_Wait = op; return;
                    case CustomYieldInstruction custom: // keepWaiting is asked once a frame, after Update
                        c.m_Wait = custom; return;
                    case IEnumerator nested:
                        c.m_Stack.Push(nested); continue;
                    default:
                        c.m_Wait = null; c.m_WaitFrame = Time.frameCount; return;
                }
            }
            c.m_Done = true;
        }

        // ---- timers (Invoke, Destroy(obj, t))
        internal static void Schedule(float delay, Action action, Object owner = null, string name = null, float repeat = -1)
            => s_Timers.Add(new Timer { At = Time.time + delay, Action = action, Owner = owner, Name = name, Repeat = repeat });
        internal static void CancelTimers(Object owner, string name) => s_Timers.RemoveAll(t => t.Owner == (object)owner && (name == null || t.Name == name));
        internal static bool HasTimers(Object owner, string name) => s_Timers.Exists(t => t.Owner == (object)owner && (name == null || t.Name == name));

        static void RunTimers()
        {
            foreach (var t in s_Timers.ToArray())
            {
                if (Time.time < t.At) continue;
                if (!(t.Owner is null) && t.Owner.m_Destroyed) { s_Timers.Remove(t); continue; }
                if (t.Owner is Behaviour b && !b.isActiveAndEnabled && t.Name != null) continue;
                if (t.Repeat > 0) t.At += t.Repeat; else s_Timers.Remove(t);
                Guard(t.Action);
            }
        }

        // ---- destroy at end of frame
        internal static void QueueDestroy(Object o)
        {
            if (!s_DestroyQueue.Contains(o)) s_DestroyQueue.Add(o);
            if (!s_InFrame && !(o is GameObject) && !(o is Component)) FlushDestroys();
        }

        static void FlushDestroys()
        {
            while (s_DestroyQueue.Count > 0)
            {
                var list = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (var o in list) Guard(() => Object.DestroyImmediate(o));
            }
        }

        internal static void DestroySceneObjects()
        {
            foreach (var go in GameObject.s_Live.ToArray())
                if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroy) go.DestroyNow();
        }
    }
}
