/*
 * Tweens a transform's local scale from its current value to a target, with BaseAnimationWidget
 * driving the timing through UpdateTween. SetTo applies a scale at once; AnimateTo starts a tween.
 */
using UnityEngine;

namespace QUATELOR.Common.NAnimation.AnimationWidgets
{
    /// <summary>
    /// Scales its object's local scale to a target.
    /// </summary>
    public class ScaleAnimationWidget : BaseAnimationWidget
    {
        private Vector3 _startScale;
        private Vector3 _targetScale;

        public void SetTo(Vector3 scale)
        {
            _targetScale = scale;
            // Any running animation is finished before the scale is written directly.
            FinishAnimation(false);
            transform.localScale = scale;
        }

        public void AnimateTo(Vector3 scale, float delay = 0)
        {
            _targetScale = scale;
            // The start is the scale at call time, so an interrupted tween continues smoothly from
            // its current scale.
            _startScale = transform.localScale;
            AnimationStarted(delay);
        }

        protected override void AnimationReversed()
        {
            // Animates back to the scale captured at the last start, reusing the delay. That call
            // captures a new start, so repeated reversals alternate.
            AnimateTo(_startScale, Delay);
        }

        protected override void UpdateTween(float tweenCoefficent)
        {
            transform.localScale = Vector3.Lerp(_startScale, _targetScale, tweenCoefficent);
        }
    }
}
