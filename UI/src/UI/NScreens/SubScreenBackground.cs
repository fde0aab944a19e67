/*
 * Tints three background widgets. Each setter keeps the given RGB and replaces the alpha with its
 * own configured value.
 */
using UnityEngine;

namespace UI.NScreens
{
    public class SubScreenBackground : MonoBehaviour
    {
        [SerializeField]
        private UIWidget _topGradient;

        [SerializeField]
        private UIWidget _bottomGradient;

        [SerializeField]
        private UIWidget _grid;

        [Range(0f, 1f)]
        [SerializeField]
        private float _gridAlpha = 1f;

        [Range(0f, 1f)]
        [SerializeField]
        private float _topGradientAlpha = 1f;

        [Range(0f, 1f)]
        [SerializeField]
        private float _bottomGradientAlpha = 1f;

        /// <summary>
        /// For example, pure red with alpha 0.3 and _gridAlpha 0.5 gives the grid (1, 0, 0, 0.5).
        /// </summary>
        public void SetGridColor(Color color)
        {
            color.a = _gridAlpha;
            _grid.color = color;
        }

        public void SetTopGradientColor(Color color)
        {
            color.a = _topGradientAlpha;
            _topGradient.color = color;
        }

        public void SetBottomGradientColor(Color color)
        {
            color.a = _bottomGradientAlpha;
            _bottomGradient.color = color;
        }
    }
}
