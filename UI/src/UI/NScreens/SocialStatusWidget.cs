/*
 * Shows a safe or danger state. It activates exactly one of two sprites, sets each locale switch
 * to entry 0 when safe and 1 otherwise, and tints each listed widget with the matching color.
 */
using System.Collections.Generic;
using QUATELOR.Common.NAnimation.Animated;
using UnityEngine;

namespace UI.NScreens
{
    public class SocialStatusWidget : MonoBehaviour
    {
        [SerializeField]
        private UISprite _safeSprite;
        [SerializeField]
        private UISprite _dangerSprite;
        [SerializeField]
        private List<AnimatedLocaleIdSwitch> _locales;
        [SerializeField]
        private List<UIWidget> _coloredWidgets;

        [SerializeField]
        private Color _safeColor;
        [SerializeField]
        private Color _dangerColor;

        public void SetStatus(bool safe)
        {
            _safeSprite.gameObject.SetActive(safe);
            _dangerSprite.gameObject.SetActive(!safe);

            _locales.ForEach(l => l.CurrentLocaleIndex = safe ? 0 : 1);
            _coloredWidgets.ForEach(w => w.color = safe ? _safeColor : _dangerColor);
        }
    }
}
