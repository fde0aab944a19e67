using UnityEngine;

namespace UI.NScreens
{
    /// <summary>
    /// Makes a widget blink by moving its alpha back and forth between two values; the result is
    /// multiplied by AlphaModifier, which owners set to fade the whole blink in or out.
    /// </summary>
    public class AlphaBlink : MonoBehaviour
    {
        [SerializeField] private UIWidget _widget;
        [SerializeField] private float _minAlpha = 0f;
        [SerializeField] private float _maxAlpha = 1f;
        [SerializeField] private float _period = 1f;

        public float AlphaModifier { get; set; } = 1f;

        private void Awake()
        {
            if (_widget == null)
            {
                _widget = GetComponent<UIWidget>();
            }
        }

        private void Update()
        {
            if (_widget == null)
            {
                return;
            }

            float t = _period > 0f ? Mathf.PingPong(Time.time / _period, 1f) : 1f;
            _widget.alpha = Mathf.Lerp(_minAlpha, _maxAlpha, t) * AlphaModifier;
        }
    }
}
