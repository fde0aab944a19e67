/*
 * Each StartCoroutine call wraps the routine in a Processor, which stays in the manager's list
 * until it finishes. With a MonoBehaviour host, the processor's Run is started as a Unity
 * coroutine and passes on the routine's yields. Without one, the processor subscribes to the time
 * provider's OnUpdate and steps the routine once per update. Finish is the single exit for
 * completion, stopping and owner destruction: it unsubscribes, removes the processor from the list
 * and raises the callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PelteLix.UnityCore.CoroutineSystem
{
    /// <summary>
    /// Runs coroutines for owners that need not be MonoBehaviours. Each one runs as a Unity
    /// coroutine of the host (the time provider's behaviour), so every Unity yield instruction
    /// works inside it, and it can be paused, resumed and stopped through its processor. A
    /// coroutine whose owner is a Unity object stops once that object is destroyed.
    /// </summary>
    public class CoroutineManager
    {
        /// <summary>
        /// Processors that have not finished; Finish removes each one.
        /// </summary>
        private readonly List<Processor> _processors = new List<Processor>();

        /// <summary>
        /// The host: a MonoBehaviour that provides the time and runs the coroutines.
        /// </summary>
        public ITimeProvider TimeProvider { get; set; }

        public ICoroutineProcessorPausable StartCoroutine(object owner, IEnumerator routine, Action onComplete = null)
        {
            var processor = new Processor(this, owner, routine, onComplete);
            _processors.Add(processor);

            var host = TimeProvider as MonoBehaviour;
            if (host != null)
            {
                // Unity runs Run at once up to its first yield, so the routine's first step
                // happens inside this call.
                processor.Coroutine = host.StartCoroutine(processor.Run());
            }
            else
            {
                // Without a host the processor is stepped by the time provider's update.
                processor.StepOnUpdate();
            }

            return processor;
        }

        public void StopAllCoroutines()
        {
            // A copy is iterated because Stop finishes each processor and Finish removes it from
            // the list.
            foreach (var processor in _processors.ToArray())
            {
                processor.Stop();
            }

            _processors.Clear();
        }

        public void StopAllCoroutines(object owner)
        {
            foreach (var processor in _processors.ToArray())
            {
                // Owners are matched by reference, not by Equals.
                if (ReferenceEquals(processor.Owner, owner))
                {
                    processor.Stop();
                }
            }
        }

        private void Remove(Processor processor)
        {
            _processors.Remove(processor);
        }

        private sealed class Processor : ICoroutineProcessorPausable
        {
            private readonly CoroutineManager _manager;
            private readonly IEnumerator _routine;
            private readonly Action _onComplete;
            private CoroutineState _state = CoroutineState.NotStarted;
            /// <summary>
            /// Set only on the update path, so that Finish knows it must unsubscribe from OnUpdate.
            /// </summary>
            private bool _stepOnUpdate;

            public Processor(CoroutineManager manager, object owner, IEnumerator routine, Action onComplete)
            {
                _manager = manager;
                Owner = owner;
                _routine = routine;
                _onComplete = onComplete;
            }

            public object Owner { get; private set; }

            public Coroutine Coroutine { get; set; }

            public bool IsCompleted
            {
                get { return _state == CoroutineState.Completed; }
            }

            public event Action<ICoroutineProcessor> OnComplete;

            public IEnumerator Run()
            {
                _state = CoroutineState.InProgress;
                while (!IsCompleted)
                {
                    // Checked before every step, so a routine whose Unity owner was destroyed
                    // never runs again.
                    if (OwnerDestroyed())
                    {
                        Finish(false);
                        yield break;
                    }

                    if (_state == CoroutineState.Paused)
                    {
                        // While paused, the wrapper waits one frame at a time without advancing
                        // the routine.
                        yield return null;
                        continue;
                    }

                    if (!MoveNext())
                    {
                        // MoveNext has already finished the processor when the routine ends or
                        // throws.
                        yield break;
                    }

                    // The routine's yielded value is handed to Unity, so WaitForSeconds and
                    // similar instructions work. A pause set during such a wait takes effect at
                    // the next pass of the loop.
                    yield return _routine.Current;
                }
            }

            public void StepOnUpdate()
            {
                if (_manager.TimeProvider == null)
                {
                    return;
                }

                _stepOnUpdate = true;
                _state = CoroutineState.InProgress;
                _manager.TimeProvider.OnUpdate += Update;
            }

            /// <summary>
            /// One step of the routine; used when there is no host behaviour.
            /// </summary>
            public void Update()
            {
                if (IsCompleted || _state == CoroutineState.Paused)
                {
                    return;
                }

                if (OwnerDestroyed())
                {
                    Finish(false);
                    return;
                }

                // On this path the yielded value is not inspected, so the routine advances once
                // per update whatever it yielded.
                MoveNext();
            }

            public void Pause()
            {
                // Only a running coroutine can pause and only a paused one can resume; completed
                // ones ignore both.
                if (_state == CoroutineState.InProgress)
                {
                    _state = CoroutineState.Paused;
                }
            }

            public void Resume()
            {
                if (_state == CoroutineState.Paused)
                {
                    _state = CoroutineState.InProgress;
                }
            }

            public void Stop()
            {
                if (IsCompleted)
                {
                    return;
                }

                var host = _manager.TimeProvider as MonoBehaviour;
                if (Coroutine != null && host != null)
                {
                    // The Unity coroutine is stopped first so that Run takes no further step after
                    // Finish.
                    host.StopCoroutine(Coroutine);
                }

                Finish(false);
            }

            private bool MoveNext()
            {
                bool hasNext;
                try
                {
                    hasNext = _routine.MoveNext();
                }
                catch (Exception e)
                {
                    // An exception from the routine is logged and treated as its end, so
                    // Finish(true) runs and onComplete still fires.
                    Debug.LogException(e);
                    hasNext = false;
                }

                if (!hasNext)
                {
                    Finish(true);
                }

                return hasNext;
            }

            private bool OwnerDestroyed()
            {
                var unityOwner = Owner as UnityEngine.Object;
                // Unity's overloaded == reports a destroyed object as null while the is check
                // still sees the managed object. A null owner or a non-Unity owner never counts as
                // destroyed.
                return Owner is UnityEngine.Object && unityOwner == null;
            }

            private void Finish(bool completedRoutine)
            {
                // Guards against finishing twice, for example when Stop is called after the
                // routine has ended.
                if (IsCompleted)
                {
                    return;
                }

                _state = CoroutineState.Completed;
                if (_stepOnUpdate && _manager.TimeProvider != null)
                {
                    _manager.TimeProvider.OnUpdate -= Update;
                }

                _manager.Remove(this);
                // onComplete runs only when the routine reached its end or threw. The OnComplete
                // event fires for every finish, including Stop and owner destruction.
                if (completedRoutine && _onComplete != null)
                {
                    _onComplete();
                }

                var handler = OnComplete;
                if (handler != null)
                {
                    handler(this);
                }
            }
        }
    }
}
