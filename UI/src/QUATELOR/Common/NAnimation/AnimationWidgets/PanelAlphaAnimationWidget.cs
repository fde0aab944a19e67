/*
 * Animates the alpha of the UIPanel on the same object, which is fetched and cached the first time
 * Alpha is used.
 */
using UnityEngine;

namespace QUATELOR.Common.NAnimation.AnimationWidgets
{
    [RequireComponent(typeof(UIPanel))]
    public class PanelAlphaAnimationWidget : AlphaAnimationWidget
    {
        private UIPanel Panel => _panel ?? (_panel = GetComponent<UIPanel>());
        private UIPanel _panel;

        protected override float Alpha
        {
            get => Panel.alpha;
            set => Panel.alpha = value;
        }
    }
}
