/*
 * Cycles a pool of target widgets through an ordered row of waypoint transforms, one waypoint per
 * step, like a carousel. Init sizes the pool to one more than the waypoint count, and Setup places
 * the first targets on waypoints and picks a spare. After that, Step either moves targets at once
 * or queues steps, which Update plays one per animation slot. Each step brings a target in at
 * waypoint 0 and pushes the others one waypoint further along; once every waypoint is filled, it
 * hides the furthest target and keeps it as the next spare. Every position change is recorded in
 * an index-to-target map and reported through events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUATELOR.StaticHelpers;
using SA.Shared.Logic.Utilities;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core.Easing;

namespace QUATELOR.Widgets
{
    public class MerryGoRoundWidget : MonoBehaviour
    {
        /// <summary>
        /// Prefab cloned for each pool entry; Instantiate reads its MerryGoRoundTargetWidget
        /// component.
        /// </summary>
        [SerializeField]
        private GameObject _prefabTarget = null;
        [SerializeField]
        private float _singleStepAnimationDuration = 1f;
        [SerializeField]
        private Ease _moveAnimationEase = Ease.OutQuad;
        /// <summary>
        /// Bounds of the per-step duration when Update drains several queued steps; the eased ratio
        /// of remaining to batch steps picks a point between them.
        /// </summary>
        [SerializeField]
        private float _multipleStepMinAnimationDuration = 0.2f;
        [SerializeField]
        private float _multipleStepMaxAnimationDuration = 1f;
        /// <summary>
        /// Added to the current time before comparing it with the end of the current step, so the
        /// default -0.04 makes Update wait 0.04 s past each step's duration before starting the
        /// next.
        /// </summary>
        [SerializeField]
        private float _multipleStepDiffAnimationDuration = -0.04f;
        [SerializeField]
        private Ease _multipleStepAnimationDurationEase = Ease.Linear;

        /// <summary>
        /// Targets currently on waypoints, oldest first: the head sits on the furthest waypoint and
        /// the tail on waypoint 0, which is why Move walks the queue in reverse.
        /// </summary>
        private readonly Queue<MerryGoRoundTargetWidget> _usedTargetsQueue = new Queue<MerryGoRoundTargetWidget>();
        private readonly List<MerryGoRoundTargetWidget> _targets = new List<MerryGoRoundTargetWidget>();

        /// <summary>
        /// Hidden target that the next step shows at waypoint 0 once all waypoints are occupied.
        /// </summary>
        private MerryGoRoundTargetWidget _spareTarget;
        private Transform[] _targetWaypoints;

        /// <summary>
        /// Steps still waiting for Update; _numbersOfStepsTotalSumm is the size of the current
        /// batch, used as the denominator of the duration ease and cleared when the queue empties.
        /// </summary>
        private uint _stepQueue;
        private uint _numbersOfStepsTotalSumm;

        /// <summary>
        /// Starts at float.MinValue, and StepInternal sets it to -100 for immediate steps, so the
        /// first queued step after either is due at once.
        /// </summary>
        private float _startStepTime = float.MinValue;
        private float _cachedCurrentAnimationDuration;

        /// <summary>
        /// Rebuilt on every step and on Setup: it maps a waypoint index to its target, with -1 for
        /// the target just hidden.
        /// </summary>
        private readonly Dictionary<int, MerryGoRoundTargetWidget> _indexToTargetDictionary = new Dictionary<int, MerryGoRoundTargetWidget>();

        public event Action OnLastStepStarted;
        public event Action<int, MerryGoRoundTargetWidget, bool> OnNewStepStarted;
        public event Action<int, MerryGoRoundTargetWidget, bool> OnNewPositionWasSet;
        public event Action<MerryGoRoundTargetWidget> OnTargetHidden;

        public bool IsReadyToUse
        {
            get { return _targetWaypoints != null; }
        }

        public bool IsPaused { get; private set; }
        public bool IsWorking { get; private set; }

        /// <summary>
        /// Must run before Setup or any step. It stores the waypoints and grows or shrinks the pool
        /// to waypoint count + 1, destroying surplus entries from the front; for example, 4
        /// waypoints give 5 targets. It returns each target paired with its component of type T,
        /// which is null when the prefab lacks one.
        /// </summary>
        public Dictionary<MerryGoRoundTargetWidget, T> Init<T>(Transform[] targetWaypoints) where T : MonoBehaviour
        {
            _spareTarget = null;
            _usedTargetsQueue.Clear();

            var count = targetWaypoints.Length + 1;
            _targetWaypoints = targetWaypoints;

            while (_targets.Count < count)
            {
                var target = Instantiate();
                _targets.Add(target);
            }
            while (_targets.Count > count)
            {
                var target = _targets[0];
                _targets.RemoveAt(0);
                Destroy(target.gameObject);
            }

            var initializedObjects = new Dictionary<MerryGoRoundTargetWidget, T>(count);
            foreach (var target in _targets)
            {
                initializedObjects.Add(target, target.GetComponent<T>());
            }

            return initializedObjects;
        }

        public void ResetStepsCounter()
        {
            _stepQueue = 0;
            _numbersOfStepsTotalSumm = 0;
        }

        /// <summary>
        /// Shows the first amountOfTargetsInitialized targets directly on waypoints 0, 1, … and
        /// hides the rest; the first hidden one becomes the spare. The count must not exceed the
        /// waypoint count, because _targetWaypoints[i] is indexed directly.
        /// </summary>
        public void Setup(int amountOfTargetsInitialized)
        {
            _indexToTargetDictionary.Clear();
            var i = 0;
            _usedTargetsQueue.Clear();
            _spareTarget = null;
            var reversedIndices = new Queue<MerryGoRoundTargetWidget>();

            foreach (var target in _targets)
            {
                if(i < amountOfTargetsInitialized)
                {
                    target.Appear(_targetWaypoints[i], 0f, true);
                    reversedIndices.Enqueue(target);
                    NewPositionWasSet(i, target, true);
                    // The reported step number is the position plus any steps still queued.
                    OnNewStepStarted.SafeInvoke(i + (int)_stepQueue, target, true);
                    ++i;
                }
                else
                {
                    target.Disappear(0f, true);
                    if (_spareTarget == null)
                    {
                        _spareTarget = target;
                    }
                }
            }

            // Reversed so the target on the highest waypoint is at the head of the queue and is
            // hidden first.
            foreach (var target in reversedIndices.Reverse())
            {
                _usedTargetsQueue.Enqueue(target);
            }
        }

        public void Pause() { IsPaused = true; }
        public void Unpause() { IsPaused = false; }

        public MerryGoRoundTargetWidget GetAtPosition(int index)
        {
            MerryGoRoundTargetWidget target;
            return _indexToTargetDictionary.TryGetValue(index, out target) ? target : null;
        }

        /// <summary>
        /// Immediate steps are applied one after another inside this call. Otherwise the count is
        /// only added to the queue and the batch total, and target durations are not reset as they
        /// are in the single-step overload.
        /// </summary>
        public void Step(int numberOfSteps, bool immediately)
        {
            if(numberOfSteps <= 0)
            {
                return;
            }

            if(immediately)
            {
                for(var i = 0; i < numberOfSteps; ++i)
                {
                    StepInternal(true);
                }
                return;
            }
            _stepQueue += (uint)numberOfSteps;
            _numbersOfStepsTotalSumm += (uint)numberOfSteps;
        }

        public void Step(bool immediately)
        {
            // The single-step duration is pushed to all targets even when the step is only queued;
            // Update overrides it when it plays queued steps.
            SetupTargets(_singleStepAnimationDuration, _moveAnimationEase);

            if(!immediately)
            {
                ++_stepQueue;
                ++_numbersOfStepsTotalSumm;
                return;
            }

            StepInternal(true);
        }

        /// <summary>
        /// Advances the carousel by one waypoint and returns the target now at waypoint 0. While
        /// waypoints remain free, the next unused pool entry enters and the spare moves to the
        /// entry after it; with 3 waypoints and 1 used, _targets[1] enters and _targets[2] becomes
        /// the spare.
        /// </summary>
        private MerryGoRoundTargetWidget StepInternal(bool immediately)
        {
            _indexToTargetDictionary.Clear();
            _startStepTime = immediately ? -100f : Time.time;
            var targetsCount = _usedTargetsQueue.Count;
            MerryGoRoundTargetWidget result;

            if(targetsCount < _targetWaypoints.Length)
            {
                result = _targets[targetsCount];
                result.Appear(_targetWaypoints[0], _startStepTime, immediately);
                Move(_startStepTime, immediately);
                _usedTargetsQueue.Enqueue(result);

                _spareTarget = _targets[targetsCount + 1];

                NewPositionWasSet(0, result, immediately);
                OnNewStepStarted.SafeInvoke((int)_stepQueue, result, false);

                return result;
            }

            // All waypoints are full. The spare enters, and the queue head on the last waypoint is
            // dequeued before Move, so only the remaining targets shift to 1..n-1. That head is
            // then hidden at index -1 and becomes the new spare.
            result = _spareTarget;
            _spareTarget = _usedTargetsQueue.Dequeue();

            Move(_startStepTime, immediately);
            result.Appear(_targetWaypoints[0], _startStepTime, immediately);
            NewPositionWasSet(0, result, immediately);

            _spareTarget.Disappear(_startStepTime, immediately);
            NewPositionWasSet(-1, _spareTarget, immediately);
            OnTargetHidden.SafeInvoke(_spareTarget);

            _usedTargetsQueue.Enqueue(result);

            OnNewStepStarted.SafeInvoke((int)_stepQueue, result, false);

            return result;
        }

        private MerryGoRoundTargetWidget Instantiate()
        {
            var targetObject = NGUITools.AddChild(gameObject, _prefabTarget);
            var targetTransform = targetObject.transform;
            targetTransform.localPosition = CommonUIHelper.HiddenPosition;
            var target = targetObject.GetComponent<MerryGoRoundTargetWidget>();
            return target;
        }

        /// <summary>
        /// Targets are ticked every frame, even while paused, so running animations finish; pausing
        /// only stops queued steps from starting.
        /// </summary>
        private void Update()
        {
            var currentTime = Time.time;

            foreach (var target in _targets)
            {
                target.ForcedUpdate(currentTime);
            }

            if (IsPaused)
            {
                return;
            }

            var shouldStep = Time.time + _multipleStepDiffAnimationDuration > (_startStepTime + _cachedCurrentAnimationDuration);

            // IsWorking stays true until the last step's animation time has passed, not merely
            // until the queue empties.
            if (_stepQueue == 0)
            {
                if (shouldStep)
                {
                    IsWorking = false;
                }
                return;
            }

            IsWorking = true;

            if (!shouldStep)
            {
                return;
            }

            // Ratio of remaining to batch steps, taken before the decrement. With the default
            // linear ease and 5 queued steps, the first step gets ratio 1 (1 s) and the last gets
            // 0.2 (0.2 + 0.8 × 0.2 = 0.36 s).
            var current = EaseManager.Evaluate(_multipleStepAnimationDurationEase, null, _stepQueue, _numbersOfStepsTotalSumm, 0f, 0f);
            _cachedCurrentAnimationDuration = Mathf.Lerp(_multipleStepMinAnimationDuration, _multipleStepMaxAnimationDuration, current);
            SetupTargets(_cachedCurrentAnimationDuration, _moveAnimationEase);
            --_stepQueue;
            StepInternal(false);

            if(_stepQueue == 0)
            {
                _numbersOfStepsTotalSumm = 0;
                if (OnLastStepStarted != null) OnLastStepStarted();
            }
        }

        private void SetupTargets(float animationTime, Ease animationEase)
        {
            foreach (var target in _targets)
            {
                target.Setup(animationTime, animationEase);
            }
        }

        /// <summary>
        /// Shifts each queued target one waypoint forward, the newest to waypoint 1. Callers run it
        /// before enqueuing the entering target so indices start at 1.
        /// </summary>
        private void Move(float time, bool immediately)
        {
            var index = 1;
            foreach (var target in _usedTargetsQueue.Reverse())
            {
                target.StepToNewPosition(_targetWaypoints[index], time, immediately);
                NewPositionWasSet(index++, target, immediately);
            }
        }

        /// <summary>
        /// Dictionary.Add throws on a repeated index, so each index may be set only once between
        /// clears.
        /// </summary>
        private void NewPositionWasSet(int index, MerryGoRoundTargetWidget target, bool immediately)
        {
            _indexToTargetDictionary.Add(index, target);
            OnNewPositionWasSet.SafeInvoke(index, target, immediately);
        }
    }
}
