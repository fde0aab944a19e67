// Stand-in for UnityEngine.MonoBehaviour, coroutines and yield instructions (Coroutine, WaitForSeconds, WaitForEndOfFrame,
// CustomYieldInstruction, AsyncOperation ...). Coroutines are stepped by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout { get; set; } = true;
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (gameObject == null || !gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine, null);
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = EngineLoop.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            var c = StartCoroutine(routine);
            if (c != null) c.m_MethodName = methodName;
            return c;
        }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_Owner == this) routine.Stop(); }
        public void StopCoroutine(IEnumerator routine) => EngineLoop.StopCoroutines(this, c => c.m_Root == routine);
        public void StopCoroutine(string methodName) => EngineLoop.StopCoroutines(this, c => c.m_MethodName == methodName);
        public void StopAllCoroutines() => EngineLoop.StopCoroutines(this, c => true);

        public void Invoke(string methodName, float time) => EngineLoop.Schedule(time, () => EngineLoop.Send(this, methodName), this, methodName);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineLoop.Schedule(time, () => EngineLoop.Send(this, methodName), this, methodName, repeatRate);
        public void CancelInvoke() => EngineLoop.CancelTimers(this, null);
        public void CancelInvoke(string methodName) => EngineLoop.CancelTimers(this, methodName);
        public bool IsInvoking() => EngineLoop.HasTimers(this, null);
        public bool IsInvoking(string methodName) => EngineLoop.HasTimers(this, methodName);
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal object m_Wait;        // what the coroutine waits for (null: next frame)
        internal int m_WaitFrame;
        internal float m_WaitUntil;
        internal Coroutine() { }
        internal void Stop() { m_Done = true; m_Stack.Clear(); }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_End = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_End < 0) m_End = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < m_End) return true;
                m_End = -1; return false;
            }
        }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => m_Predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        volatile bool m_Done;
        internal Func<bool> m_DoneProbe;
        public bool isDone => m_Done || m_DoneProbe != null && m_DoneProbe();
        public float progress { get; internal set; }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed
        {
            add { if (m_Done) value(this); else m_Completed += value; }
            remove => m_Completed -= value;
        }
        Action<AsyncOperation> m_Completed;
        internal void Complete()
        {
            if (m_Done) return;
            progress = 1; m_Done = true;
            var c = m_Completed; m_Completed = null;
            try { c?.Invoke(this); } catch (Exception e) { Debug.LogException(e); }
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }
}
