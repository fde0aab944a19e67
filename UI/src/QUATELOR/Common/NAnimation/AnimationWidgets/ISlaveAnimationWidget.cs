/*
 * Declares a widget whose tween is set up from outside with a duration, a DOTween Ease and
 * optional completion and delay callbacks. It reports whether it is playing and can be finished
 * early.
 */
using System;
using DG.Tweening;

namespace QUATELOR.Common.NAnimation.AnimationWidgets
{
    public interface ISlaveAnimationWidget
    {
        bool IsPlaying { get; }

        void Setup(float time, Ease ease, Action onComplete = null, Action onDelayComplete = null);
        void FinishAnimation(bool fastForwardToLastFrame);
    }
}
