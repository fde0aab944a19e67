/*
 * Animates a row of stacks that are destroyed one at a time. Setup clamps the count to the spots
 * available and starts the sequence at once; if the object is inactive, it flags Update to start
 * it on the first active frame. The sequence places the first stacks at their spots. It then makes
 * the front stack disappear and slides the rest one spot forward with an alpha tween, again and
 * again, and raises OnCoroutineFinished when all are gone. Update also drives every target each
 * frame with the current time.
 */
using System;
using System.Collections;
using QUATELOR.Common.NAnimation;
using DG.Tweening;
using QUATELOR.Common.NAnimation.Animated;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Labels;
using UI.NSubScreens.NTwcCurrentRepairSubScreen;
using SA.Shared.Logic.Utilities;
using UnityEngine;

namespace UI.NSubScreens.NTwcWarpLostSubScreen
{
    public class NTwcWarpLostSubScreenDestructionWidget : MonoBehaviour
    {
        [SerializeField] private Transform[] _targetSpots;
        [SerializeField] private MerryGoRoundTargetWidget[] _targets;
        /// <summary>
        /// _targetAlphas and _spotAlphas are indexed by target index in InitTargets, so they need
        /// at least as many entries as _targets.
        /// </summary>
        [SerializeField] private AnimatedAlpha[] _targetAlphas;
        [SerializeField] private float[] _spotAlphas;

        [SerializeField] private float _timeBeforeStart = 1f;
        [SerializeField] private float _timeGapBetweenDisappearAndMove = 0.2f;
        [SerializeField] private float _timeGapBetweenMoveAndDisappear = 0.2f;
        [SerializeField] private Ease _ease = Ease.InQuad;

        private int _cachedAmountOfStacks;
        private bool _animateOnEnable;

        public event Action OnCoroutineFinished;

        [ContextMenu("TestSetup")]
        private void TestSetup()
        {
            // Random.Range with ints excludes the upper bound, so this tests 1 to 4 stacks.
            Setup(UnityEngine.Random.Range(1, 5));
        }

        public static readonly Vector3 TargetHiddenPosition = new Vector3(0f, 5000f, 0f);

        public void Setup(int amountOfStacks)
        {
            amountOfStacks = Mathf.Min(_targetSpots.Length, amountOfStacks);
            // Stops a sequence that is already running so that two never move the same targets.
            StopAllCoroutines();
            _cachedAmountOfStacks = amountOfStacks;
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(StartingCoroutine(amountOfStacks));
            }
            else
            {
                _animateOnEnable = true;
            }
        }

        private void OnDisable()
        {
            StopAllCoroutines();
        }

        private void Update()
        {
            var time = Time.time;
            foreach (var target in _targets)
            {
                target.ForcedUpdate(time);
            }

            if (!_animateOnEnable)
            {
                return;
            }

            StartCoroutine(StartingCoroutine(_cachedAmountOfStacks));
            _animateOnEnable = false;
        }

        public IEnumerator StartingCoroutine(int amountOfStacks)
        {
            InitTargets();


            var currentDisappearIndex = 0;

            yield return new WaitForSeconds(_timeBeforeStart);

            var firstTime = true;

            // With three stacks, stack 0 vanishes and stacks 1 and 2 step forward; then stack 1
            // vanishes and stack 2 steps forward; then stack 2 vanishes with nothing left to move.
            while (currentDisappearIndex < _cachedAmountOfStacks)
            {
                // There is no pause before the first disappearance; each later one waits for the
                // previous move to finish.
                if (firstTime)
                {
                    firstTime = false;
                }
                else
                {
                    yield return new WaitForSeconds(_timeGapBetweenMoveAndDisappear);
                }

                _targets[currentDisappearIndex].Disappear(Time.time);

                yield return new WaitForSeconds(_timeGapBetweenDisappearAndMove);

                var time = Time.time;

                var firstRemainingIndex = currentDisappearIndex + 1;

                // Each remaining stack moves down to spot i minus firstRemainingIndex; e.g. after stack 0 vanishes,
                // stack 2 goes to spot 1.
                for (int i = firstRemainingIndex; i < _cachedAmountOfStacks; i++)
                {
                    var targetIndex = i - firstRemainingIndex;
                    _targets[i].StepToNewPosition(_targetSpots[targetIndex], time);
                    // Copies i because the lambdas below capture the variable, and the for loop's
                    // single i would have moved on by the time the tween reads it.
                    var location = i;

                    DOTween.To(() => _targetAlphas[location].Alpha, (value) => { _targetAlphas[location].Alpha = value; },  _spotAlphas[targetIndex], _timeGapBetweenMoveAndDisappear).SetEase(_ease);
                }

                currentDisappearIndex++;
            }

            OnCoroutineFinished.SafeInvoke();
        }

        private void InitTargets()
        {
            for (int i = 0; i < _targets.Length; i++)
            {
                var target = _targets[i];
                target.Setup(_timeGapBetweenMoveAndDisappear, _ease);
                if (i < _cachedAmountOfStacks)
                {
                    target.Appear(_targetSpots[i], 0f, true);
                }
                else
                {
                    target.Disappear(0f, true);
                }

                _targetAlphas[i].alpha = _spotAlphas[i];
            }
        }
    }
}
