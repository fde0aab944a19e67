/*
 * Slides the object in by moving its local position by Offset, then having the required
 * PositionAnimationWidget animate it back after a wait of LateUpdate frames. Disabling the object
 * finishes the animation and sets the counter to 0, so after re-enabling, the slide plays again on
 * the next LateUpdate.
 */
using UnityEngine;

namespace QUATELOR.Common.NAnimation.AnimationWidgets
{
    [RequireComponent(typeof(PositionAnimationWidget))]
    public class OffsetOnStartAnimationWidget : MonoBehaviour
    {
        public int WaitForFramesBeforeFirstStart;
    
        private PositionAnimationWidget _positionAnimationWidget;
        public Vector3 Offset = new Vector3(0f, -100f);
        public float AnimationOffset;

        private int _framesTillStart = -1;

        private void Awake()
        {
            _positionAnimationWidget = GetComponent<PositionAnimationWidget>();
            _framesTillStart = WaitForFramesBeforeFirstStart;
        }

        private void LateUpdate()
        {
            if (_framesTillStart < 0)
                return;

            _framesTillStart--;

            // The counter runs down to -1 and the slide starts once. With a wait of 2 it starts on
            // the third LateUpdate, and with a negative wait it never starts by itself.
            if (_framesTillStart >= 0)
                return;

            StartAnimation();
        }
    
        public void StartAnimation()
        {
            var t = transform;
            var initialPosition = t.localPosition;
            var offsetedPosition = initialPosition + Offset;
            t.localPosition = offsetedPosition;

            _positionAnimationWidget.AnimateToLocal(initialPosition, AnimationOffset);
        }

        private void OnDisable()
        {
            _positionAnimationWidget.FinishAnimation(true);
            _framesTillStart = 0;
        }
    }
}
