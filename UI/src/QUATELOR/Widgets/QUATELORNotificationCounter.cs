/*
 * Shows an integer badge whose label counts toward each new Value with a DOTween tween. The badge
 * fades out at zero and back in otherwise, and plays an Update clip that returns to Idle when it
 * finishes. Init runs lazily from either component property or from OnEnable, subscribes to the
 * animation controller and snaps the display to Value. OnDisable and OnDestroy drop the
 * subscription, so the next enable initializes again.
 */
using DG.Tweening;
using QUATELOR.Common.NAnimation.Animated;
using QUATELOR.Common.NAnimation.NAnimationController;
using UnityEngine;

namespace QUATELOR.Widgets
{
    [RequireComponent(typeof(QUATELORAnimationController), typeof(AnimatedAlpha))]
    public class QUATELORNotificationCounter : MonoBehaviour
    {
        public UILabel label;
        public int Value { get; private set; }
        protected QUATELORAnimationController AnimationController
        {
            get
            {
                if (_animationController == null) Init();
                return _animationController;
            }
        }
        protected AnimatedAlpha AnimatedAlpha
        {
            get
            {
                if (_animatedAlpha == null) Init();
                return _animatedAlpha;
            }
        }

        /// <summary>
        /// Holds the number currently shown, possibly mid-tween; the count tween starts from it.
        /// </summary>
        private float _viewValue = 0;
        private bool _isReady;
        private QUATELORAnimationController _animationController;
        private AnimatedAlpha _animatedAlpha;
        
        private Tween _twCount;
        private Tween _twAlpha;

        private void Init()
        {
            if (_isReady) return;

            // Both fields are assigned before Set runs, so the property getters Set uses find them
            // and do not re-enter Init.
            _animationController = GetComponent<QUATELORAnimationController>();
            _animationController.OnStateFinish += OnAnimationStateFinish;
            
            _animatedAlpha = GetComponent<AnimatedAlpha>();
            
            // This runs before _isReady is set, so Set's early return for an unchanged value does
            // not skip the snap.
            Set(Value, 0);
            _isReady = true;
        }

        private void Deinit()
        {
            if (_animationController)
            {
                _animationController.OnStateFinish -= OnAnimationStateFinish;
            }
            _isReady = false;
        }

        public void Set(int value, float time = 1)
        {
            // Once ready, an unchanged value is ignored. A running count tween is killed so only
            // one tween drives the label.
            if (value == Value && _isReady) return;
            Value = value;
            if (_twCount != null && _twCount.IsActive()) _twCount.Kill();
           
            // The change is animated only with a positive time on an active object; otherwise
            // alpha, clip and label change at once.
            if (time>0 && gameObject.activeInHierarchy)
            {
                if (value == 0)
                {
                    if (_twAlpha != null && _twAlpha.IsActive()) _twAlpha.Kill();
                    // Alpha tweens last one second whatever time is passed. A nonzero value fades
                    // in only if alpha is below 1.
                    _twAlpha = DOTween.To(x => { AnimatedAlpha.Alpha = x; }, AnimatedAlpha.Alpha, 0, 1).SetAutoKill();
                }
                else
                {
                    if (_twAlpha != null && _twAlpha.IsActive()) _twAlpha.Kill();
                    if (AnimatedAlpha.Alpha < 1)
                    {
                        _twAlpha = DOTween.To(x => { AnimatedAlpha.Alpha = x; }, AnimatedAlpha.Alpha, 1, 1).SetAutoKill();
                    }
                }
                AnimationController.GoToAndPlay(QUATELORAnimationClipTagType.Update, false);

                // Example: with 3 shown, Set(10, 1) counts the label from 3 to 10 over one second
                // with an OutCubic ease, rounding each frame.
                _twCount = DOTween.To(() => _viewValue, SetView, value, time).SetEase(Ease.OutCubic).OnComplete(OnSetComplete).SetAutoKill();
            }
            else
            {
                AnimatedAlpha.Alpha = value == 0 ? 0 : 1;
                AnimationController.GoToAndStop(QUATELORAnimationClipTagType.Idle);
                SetView(value);
            }
        }

        private void OnSetComplete()
        {
        }
        /// <summary>
        /// Shows the rounded value with a suffix and hides the badge when it rounds to zero,
        /// without changing Value.
        /// </summary>
        public void SetRaw(float value, string postfix)
        {
            AnimatedAlpha.Alpha = Mathf.RoundToInt(value) == 0 ? 0 : 1;
            AnimationController.GoToAndStop(QUATELORAnimationClipTagType.Idle);
            _viewValue = value;
            label.text = Mathf.RoundToInt(value) + postfix;
        }

        private void SetView(float value)
        {
            _viewValue = value;
            label.text = Mathf.RoundToInt(value).ToString();
        }
        
        [ContextMenu("TEST VALUE")]
        public void RandomVal()
        {
            int target = 0;
            // Half the time this picks 0; otherwise it picks an integer from 0 to 150.
            if (Random.value<0.5f) target = Mathf.RoundToInt(Random.value*150);
            Set(target, 0.5f);
        }

        private void OnAnimationStateFinish(string tag)
        {
            if (tag == QUATELORAnimationClipTagType.Update.ToString())
            {
                AnimationController.GoToAndStop(QUATELORAnimationClipTagType.Idle);
            }
        }

        private void OnEnable()
        {
            Init();
        }

        private void OnDisable()
        {
            Deinit();
        }

        private void OnDestroy()
        {
            Deinit();
        }
    }
}
