using UnityEngine;

namespace Game.GlobalMode.Visual.ZoomVisuals
{
    /// <summary>
    /// Scales the object by zoom, so that it keeps a readable size on screen: its initial
    /// local scale times the curve's value at the normalized zoom.
    /// </summary>
    public class ZoomScale : ZoomVisualBase
    {
        [SerializeField] private AnimationCurve _scaleByZoom = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f));

        private Vector3 _baseScale;
        private bool _hasBaseScale;

        public override void Activate()
        {
            if (!_hasBaseScale)
            {
                _baseScale = transform.localScale;
                _hasBaseScale = true;
            }

            base.Activate();
        }

        public override void Uninit()
        {
            if (_hasBaseScale)
            {
                transform.localScale = _baseScale;
            }

            base.Uninit();
        }

        protected override void ApplyZoom(float normalizedZoom)
        {
            transform.localScale = _baseScale * _scaleByZoom.Evaluate(normalizedZoom);
        }
    }
}
