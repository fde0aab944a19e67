using UnityEngine;

namespace QUATELOR.Common.NAnimation.AnimationWidgets
{
    /// <summary>
    /// Fades the NGUI widget or panel (UIRect) on its own object.
    /// </summary>
    public class WidgetAlphaAnimationWidget : AlphaAnimationWidget
    {
        private UIRect _rect;
        private float _alpha = 1f;

        private UIRect Rect => _rect ?? (_rect = GetComponent<UIRect>());

        protected override float Alpha
        {
            get => Rect != null ? Rect.alpha : _alpha;
            set
            {
                _alpha = value;
                if (Rect != null)
                {
                    Rect.alpha = value;
                }
            }
        }

        /// <summary>
        /// Sets the animation time and keeps the current ease.
        /// </summary>
        public void Setup(float time)
        {
            Setup(time, ValueAnimationEase);
        }
    }
}
