using UnityEngine;

namespace UI.NScreens.NPromoScreen
{
    /// <summary>
    /// Moves a background layer of the offers screen by a share of the scroll view's movement, for a parallax look.
    /// Reset puts the layer back where it started.
    /// </summary>
    public class ParalaxOffsetHelper : MonoBehaviour
    {
        [SerializeField] private UIPanel _scrollPanel;
        [SerializeField] private float _factor = 0.3f;

        private Vector3 _startPosition;
        private Vector2 _startOffset;
        private bool _started;

        public void Reset()
        {
            if (!_started)
            {
                return;
            }

            transform.localPosition = _startPosition;
            if (_scrollPanel != null)
            {
                _startOffset = _scrollPanel.clipOffset;
            }
        }

        private void Start()
        {
            _startPosition = transform.localPosition;
            if (_scrollPanel != null)
            {
                _startOffset = _scrollPanel.clipOffset;
            }

            _started = true;
        }

        private void LateUpdate()
        {
            if (!_started || _scrollPanel == null)
            {
                return;
            }

            var moved = _scrollPanel.clipOffset - _startOffset;
            transform.localPosition = _startPosition + new Vector3(moved.x * _factor, moved.y * _factor, 0f);
        }
    }
}
