using DG.Tweening;
using UnityEngine;

namespace QUATELOR.Widgets.Buttons
{
    /// <summary>
    /// The fold/unfold button of a foldable block: its arrow points down while the block is folded and up while it is
    /// unfolded, turning over the rotation time unless the change is instant.
    /// </summary>
    public class NWrapButton : NBaseButton
    {
        [SerializeField] private Transform _arrow;
        [SerializeField] private float _rotationTime = 0.2f;
        [SerializeField] private float _foldedAngle = 0f;
        [SerializeField] private float _unfoldedAngle = 180f;

        private Tween _rotationTween;

        public bool IsFolded { get; private set; }

        public void SetWrapSetting(bool isFolded, bool instant)
        {
            IsFolded = isFolded;
            if (_arrow == null)
            {
                return;
            }

            _rotationTween?.Kill();
            _rotationTween = null;

            var angle = isFolded ? _foldedAngle : _unfoldedAngle;
            if (instant || _rotationTime <= 0f)
            {
                _arrow.localEulerAngles = new Vector3(0f, 0f, angle);
                return;
            }

            var start = _arrow.localEulerAngles.z;
            _rotationTween = DOTween.To(() => start, z =>
            {
                start = z;
                _arrow.localEulerAngles = new Vector3(0f, 0f, z);
            }, angle, _rotationTime);
        }
    }
}
