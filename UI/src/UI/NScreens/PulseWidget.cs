/*
 * Makes a widget pulse by swinging its size around the size it had at Start. With a base width of
 * 100, a _width of 10 and a sine of 0.5, the width becomes 105. Sizes are truncated to whole
 * numbers.
 */
using UnityEngine;

namespace UI.NScreens
{
    public class PulseWidget : MonoBehaviour
    {
        [SerializeField]
        private float _width;

        [SerializeField]
        private float _height;

        [SerializeField]
        private float _speed;

        private UIWidget _widget;
        private float _baseWidth;
        private float _baseHeight;

        private void Start()
        {
            _widget = GetComponent<UIWidget>();

            _baseWidth = _widget.width;
            _baseHeight = _widget.height;
        }

        private void Update()
        {
            var animT = Mathf.Sin(Time.time * _speed);

            _widget.width  = (int)(_baseWidth + (_width * animT));
            _widget.height = (int)(_baseHeight + (_height * animT));
        }
    }
}
