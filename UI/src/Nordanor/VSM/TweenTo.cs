using DG.Tweening;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace Nordanor.VSM
{
    /// <summary>
    /// One running change of a packed value (a float in x, a vector or a colour in xyzw) from
    /// From to To over Time seconds along Ease.
    /// </summary>
    public class TweenTo
    {
        public TweenTo(Vector4 from, Vector4 to, float time, Ease ease)
        {
            From = from;
            To = to;
            Time = time;
            Ease = ease;
        }

        public Vector4 From { get; private set; }

        public Vector4 To { get; private set; }

        public float Time { get; private set; }

        public Ease Ease { get; private set; }

        public float Elapsed { get; private set; }

        public bool IsComplete
        {
            get { return Elapsed >= Time; }
        }

        /// <summary>
        /// Moves the tween on by deltaTime and returns the value for that moment.
        /// </summary>
        public Vector4 Step(float deltaTime)
        {
            Elapsed = Mathf.Min(Time, Elapsed + deltaTime);
            if (Time <= 0f)
            {
                return To;
            }

            var ease = Ease == Ease.Unset ? Ease.Linear : Ease;
            var t = EaseManager.Evaluate(ease, null, Elapsed, Time, 1.70158f, 0f);
            return From + (To - From) * t;
        }
    }
}
