/*
 * Tweens a transform's local position from where it stood to a target. BaseAnimationWidget drives
 * the timing and calls UpdateTween with the progress coefficient. SetToLocal jumps at once, while
 * AnimateToLocal starts a tween.
 */
using UnityEngine;

namespace QUATELOR.Common.NAnimation.AnimationWidgets
{
    /// <summary>
    /// Moves its object's local position to a target.
    /// </summary>
    public class PositionAnimationWidget : BaseAnimationWidget
    {
        private Vector3 _startPosition;
        private Vector3 _targetPosition;

        public void SetToLocal(Vector3 position)
        {
            _targetPosition = position;
            // Any running animation is finished before the position is written directly, and the
            // new target is stored first.
            FinishAnimation(false);
            transform.localPosition = position;
        }

        public void AnimateToLocal(Vector3 position, float delay = 0)
        {
            _targetPosition = position;
            // The start is taken from the current position, so a tween interrupted midway
            // continues from wherever the object is now.
            _startPosition = transform.localPosition;
            AnimationStarted(delay);
        }

        protected override void AnimationReversed()
        {
            // Goes back to the position captured at the last start, with the same delay. Since
            // that call captures a new start, two reversals in a row swap back and forth.
            AnimateToLocal(_startPosition, Delay);
        }

        protected override void UpdateTween(float tweenCoefficent)
        {
            transform.localPosition = Vector3.Lerp(_startPosition, _targetPosition, tweenCoefficent);
        }
    }
}
