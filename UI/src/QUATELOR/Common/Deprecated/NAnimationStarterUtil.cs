/*
 * Configures and starts tweens for showing, hiding and moving a UI element. Each helper overwrites
 * the tweens' method, style, timing and endpoints, resets them to the beginning and plays them
 * forward, so the same tween components can be reused between calls. Hiding and moving report
 * completion through an optional callback on the scale or position tween.
 */
using System;
using UnityEngine;

namespace QUATELOR.Common.Deprecated
{
    public static class NAnimationStarterUtil
    {
        public static void ComeInWithAnimation(TweenAlpha tweenAlpha, TweenScale tweenScale)
        {
            tweenScale.method = UITweener.Method.EaseInOut; tweenScale.style = UITweener.Style.Once;
            // Only Y scales from 0 to 1, so the element unfolds vertically over 0.2 s; the fade
            // waits 0.2 s and ends at 0.35 s.
            tweenScale.from = new Vector3(1f, 0f, 1f); tweenScale.to = new Vector3(1f, 1f, 1f); tweenScale.duration = 0.2f;

            tweenAlpha.method = UITweener.Method.EaseOut; tweenAlpha.style = UITweener.Style.Once;
            tweenAlpha.from = 0f; tweenAlpha.to = 1f; tweenAlpha.duration = 0.15f; tweenAlpha.delay = 0.2f;

            // Clearing the finish handlers keeps a callback left by an earlier
            // ComeOutWithAnimation from firing when this show ends.
            tweenScale.onFinished.Clear();
            tweenScale.ResetToBeginning();
            tweenAlpha.ResetToBeginning();
            tweenScale.PlayForward();
            tweenAlpha.PlayForward();
        }

        public static void ComeOutWithAnimation(TweenAlpha tweenAlpha, TweenScale tweenScale, Action callbackFinish, float delay = 0f)
        {
            tweenAlpha.method = UITweener.Method.EaseIn; tweenAlpha.style = UITweener.Style.Once;
            tweenAlpha.to = 0f; tweenAlpha.from = 1f; tweenAlpha.duration = 0.15f; tweenAlpha.delay = delay;

            tweenScale.method = UITweener.Method.EaseInOut; tweenScale.style = UITweener.Style.Once;
            // The shrink waits for the fade: with delay 0.1 the fade runs from 0.1 to 0.25 s and
            // the shrink from 0.25 to 0.45 s, when the callback fires.
            tweenScale.duration = 0.2f; tweenScale.delay = 0.15f + delay;
            // SetOnFinished replaces any earlier handler, so reusing the same tween runs only this
            // callback.
            tweenScale.SetOnFinished(() => { if (callbackFinish != null) callbackFinish(); });
            tweenScale.to = new Vector3(0f, 0f, 0f);
            // Starting from the current scale lets a hide begin where the element is, even partway
            // through a show.
            tweenScale.SetStartToCurrentValue();

            tweenAlpha.ResetToBeginning();
            tweenScale.ResetToBeginning();

            tweenAlpha.PlayForward();
            tweenScale.PlayForward();
        }

        public static void StartPositionTween(TweenPosition tweenPosition, Vector3 from, Vector3 to, Action callbackFinish = null)
        {
            tweenPosition.method = UITweener.Method.EaseInOut; tweenPosition.style = UITweener.Style.Once;
            tweenPosition.from = from; tweenPosition.to = to; tweenPosition.duration = 0.2f;
            // As with hiding, each call replaces the finish handler on the same tween.
            tweenPosition.SetOnFinished(() => { if (callbackFinish != null) callbackFinish(); });
            tweenPosition.ResetToBeginning();
            tweenPosition.PlayForward();
        }

    }
}
