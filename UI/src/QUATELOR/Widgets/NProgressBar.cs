using UnityEngine;

namespace QUATELOR.Widgets
{
    /// <summary>
    /// NGUI progress bar with a text label. SetValueTo jumps to a value (animated when the animation flag is on),
    /// AnimateValueTo always slides there over the animation time. IsAnimating is true while a slide runs; callers
    /// may also raise it themselves to hold back their own refreshes.
    /// </summary>
    public class NProgressBar : UIProgressBar
    {
        public UILabel Label;

        [SerializeField] private float _animationTime = 0.3f;
        [SerializeField] private bool _animateChanges;

        private float _animationFrom;
        private float _animationTo;
        private float _animationDuration;
        private float _animationElapsed;
        private bool _sliding;

        public bool IsAnimating { get; set; }

        /// <summary>
        /// With the flag off, SetValueTo sets the value at once.
        /// </summary>
        public void SetAnimationFlag(bool animate)
        {
            _animateChanges = animate;
        }

        public void SetValueTo(float progress)
        {
            if (_animateChanges)
            {
                AnimateValueTo(progress);
                return;
            }

            StopSliding();
            value = Mathf.Clamp01(progress);
        }

        public void SetValueTo(string text, float progress)
        {
            SetText(text);
            SetValueTo(progress);
        }

        public void AnimateValueTo(float progress)
        {
            AnimateValueTo(progress, _animationTime);
        }

        public void AnimateValueTo(float progress, float duration)
        {
            _animationFrom = value;
            _animationTo = Mathf.Clamp01(progress);
            _animationDuration = duration;
            _animationElapsed = 0f;

            if (duration <= 0f || Mathf.Approximately(_animationFrom, _animationTo))
            {
                StopSliding();
                value = _animationTo;
                return;
            }

            _sliding = true;
            IsAnimating = true;
        }

        public void AnimateValueTo(string text, float progress)
        {
            SetText(text);
            AnimateValueTo(progress);
        }

        protected virtual void Update()
        {
            if (!_sliding)
            {
                return;
            }

            _animationElapsed += Time.deltaTime;
            var t = Mathf.Clamp01(_animationElapsed / _animationDuration);
            value = Mathf.Lerp(_animationFrom, _animationTo, t);

            if (t >= 1f)
            {
                StopSliding();
            }
        }

        private void StopSliding()
        {
            _sliding = false;
            IsAnimating = false;
        }

        private void SetText(string text)
        {
            if (Label != null)
            {
                Label.text = text;
            }
        }
    }
}
