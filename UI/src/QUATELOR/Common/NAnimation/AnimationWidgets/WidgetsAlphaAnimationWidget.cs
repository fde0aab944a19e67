using System.Collections.Generic;

namespace QUATELOR.Common.NAnimation.AnimationWidgets
{
    /// <summary>
    /// Fades a set of NGUI widgets together. Each widget is added with its own full alpha; the animated alpha (0 to 1)
    /// scales every widget's full alpha.
    /// </summary>
    public class WidgetsAlphaAnimationWidget : AlphaAnimationWidget
    {
        private readonly Dictionary<UIWidget, float> _widgets = new Dictionary<UIWidget, float>();
        private float _alpha = 1f;

        protected override float Alpha
        {
            get => _alpha;
            set
            {
                _alpha = value;
                foreach (var pair in _widgets)
                {
                    if (pair.Key != null)
                    {
                        pair.Key.alpha = pair.Value * _alpha;
                    }
                }
            }
        }

        public void AddWidget(UIWidget widget, float fullAlpha)
        {
            if (widget == null)
            {
                return;
            }

            _widgets[widget] = fullAlpha;
            widget.alpha = fullAlpha * _alpha;
        }

        public void RemoveWidget(UIWidget widget)
        {
            if (widget != null)
            {
                _widgets.Remove(widget);
            }
        }
    }
}
