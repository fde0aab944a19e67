/*
 * Wraps an NGUI UIToggle with a 0.2 second DOTween animation that fades the on and off labels and
 * blends the background and switch colors whenever the toggle changes. Setting Value from code
 * snaps the toggle instantly and suppresses ValueChanged through _notifyChange. User changes, once
 * Value has been assigned at least once, raise ValueChanged.
 */
using System;
using Core.Utilities.Extensions;
using DG.Tweening;
using UnityEngine;

namespace UI.NScreens
{
    public class SettingsToggle : MonoBehaviour
    {
        [SerializeField]
        private UIToggle _toggle;
        [SerializeField]
        private UISprite _backgroundSprite;
        [SerializeField]
        private UISprite _switchSprite;
        [SerializeField]
        private UISprite _switchHighlightSprite;
        [SerializeField]
        private UILabel _onLabel;
        [SerializeField]
        private UILabel _offLabel;
        [SerializeField]
        private Color _offBackgroundColor;
        [SerializeField]
        private Color _offSwitchColor;
        [SerializeField]
        private Color _onBackgroundColor;
        [SerializeField]
        private Color _onSwitchColor;

        public event Action ValueChanged = delegate { };
        /// <summary>
        /// Starts false, so ValueChanged is raised only after Value has been assigned at least
        /// once.
        /// </summary>
        private bool _notifyChange;
        private Tweener _tweener;
        private float _targetAlpha;
        private float _currentAlpha;
        
        public bool Value
        {
            get
            {
                return _toggle.value;
            }
            set
            {
                // Subscribes here too because Value may be set before Start runs. AddIfNotPresent
                // prevents a second registration.
                _toggle.onChange.AddIfNotPresent(OnToggleValueChanged);
                _notifyChange = false;
                // Makes this code-driven Set switch without its own transition, then restores
                // normal tweening.
                _toggle.instantTween = true;
                _toggle.Set(value);
                _toggle.instantTween = false;
                _notifyChange = true;
            }
        }

        private void TweenLabels(bool value)
        {
            // Kill(true) completes the previous tween first, so its final colors are applied
            // before the new one starts.
            _tweener?.Kill(true);
            _targetAlpha = value ? 1 : 0;
            // Always animates from the opposite end; for example, switching on runs from 0 to 1.
            _currentAlpha = value ? 0 : 1;
            _tweener = DOTween.To(() => _currentAlpha, TweenHandler, _targetAlpha, 0.2f).SetEase(Ease.Linear).SetAutoKill(true);
        }

        private void TweenHandler(float value)
        {
            _onLabel.alpha = value;
            // The off label's alpha is the complement of the on label's, so exactly one label is
            // fully visible at either end.
            _offLabel.alpha = 1 - value;
            _backgroundSprite.color = Color.Lerp(_offBackgroundColor, _onBackgroundColor, value);
            _switchSprite.color = Color.Lerp(_offSwitchColor, _onSwitchColor, value);
            _switchHighlightSprite.alpha = value;
        }

        private void OnToggleValueChanged()
        {
            TweenLabels(_toggle.value);
            // The animation runs even for code-driven sets; only the event is suppressed.
            if (!_notifyChange) return;
            ValueChanged();
        }

        [ContextMenu("Switch Value")]
        private void SwitchValue()
        {
            // Any alpha above 0 counts as on, and the visuals flip without changing the toggle.
            bool value = Mathf.CeilToInt(_onLabel.alpha) > 0;
            TweenHandler(value ? 0 : 1);
        }
        
        private void Start()
        {
            _toggle.onChange.AddIfNotPresent(OnToggleValueChanged);
        }
    }
}
