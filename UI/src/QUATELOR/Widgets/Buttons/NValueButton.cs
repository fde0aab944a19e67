/*
 * An NLocalizedButton that shows a number in ValueLabel in one of the DepricatedLegacyValueFormat
 * styles, with an optional icon. It colours the label either normally or as an exception. Setup
 * stores the value, including a copy truncated to long, and writes the text. Given an icon name,
 * it fits the sprite within _maxIconWidth and, in legacy mode, shifts the label's left anchor past
 * the icon. Exception colouring has three routes: CheckValueForException compares a second value
 * with the cached one, SetIsException sets it directly, and Update polls a getter passed to Setup
 * every frame.
 */
using System;
using QUATELOR.Common.Helpers.NConstants;
using QUATELOR.Localization;
using SA.ExtensionMethods;
using UI.Helpers;
using UnityEngine;

namespace QUATELOR.Widgets.Buttons
{
    public class NValueButton : NLocalizedButton
    {
        public UILabel ValueLabel;

        public UISprite IconSprite;

        [SerializeField]
        private DepricatedLegacyValueFormat _currentValueFormat;

        [SerializeField]
        private double _currentValue;

        [SerializeField]
        private string _currentDecorationString;

        [SerializeField]
        private string _currentIconSpriteName;

        /// <summary>
        /// Zero means no maximum has been captured yet; the first icon setup fills it from the
        /// sprite's width.
        /// </summary>
        [SerializeField]
        private int _maxIconWidth;

        /// <summary>
        /// The last flag applied by SetIsException, used to skip repaints when the flag has not
        /// changed.
        /// </summary>
        private bool _cachedIsException;

        /// <summary>
        /// Set only by the getter overload of Setup, it forces the next SetIsException to repaint.
        /// On a fresh button it is false and _cachedIsException is false, so a first
        /// SetIsException(false) changes nothing.
        /// </summary>
        private bool _isFirstTime;

        /// <summary>
        /// When non-null, Update feeds its result to SetIsException every frame, which overrides
        /// any manual SetIsException call by the next frame.
        /// </summary>
        private Func<bool> _isExceptionGetter;

        [SerializeField]  
        private ColourCode _labelColor = ColourCode.TextLightGreen;

        [SerializeField] 
        private ColourCode _labelExceptionColor = ColourCode.TextTwcRed;

        /// <summary>
        /// Gates only the adjustment of the label's left anchor to the icon.
        /// </summary>
        [SerializeField]
        private bool _isLegacy = true;

        /// <summary>
        /// The shown value, set by Setup; CheckValueForException compares against it.
        /// </summary>
        private long _cachedValue = long.MinValue;

        public void Setup(Func<bool> isExceptionGetter, double value, DepricatedLegacyValueFormat valueFormat = DepricatedLegacyValueFormat.None, string decorationString = "",
            string iconSpriteName = "")
        {
            _isFirstTime = true;

            _isExceptionGetter = isExceptionGetter;
            
            Setup(value, valueFormat, decorationString, iconSpriteName);
        }

        public void Setup(double value, DepricatedLegacyValueFormat valueFormat = DepricatedLegacyValueFormat.None, string decorationString = "",
            string iconSpriteName = "")
        {
            _currentValueFormat = valueFormat;
            _currentValue = value;
            // The cast truncates toward zero, so 12.9 becomes 12 and -3.7 becomes -3.
            _cachedValue = (long) value;

            if (ValueLabel != null)
            {
                // Percent, postfix, prefix and None append to the double's default string form, so
                // 25 with Percent gives "25%". The decimal separator follows the current culture.
                switch (_currentValueFormat)
                {
                    case DepricatedLegacyValueFormat.CommasFull:
                        ValueLabel.text = CommonUIHelpers.DivideWithCommas(_currentValue);
                        break;
                    case DepricatedLegacyValueFormat.Short:
                        ValueLabel.text = CommonUIHelpers.ReductValue(_currentValue, false, Common.Helpers.NFormatHelperEnums.NumberShorting.K);
                        break;
                    case DepricatedLegacyValueFormat.Percent:
                        ValueLabel.text = _currentValue + "%";
                        break;
                    case DepricatedLegacyValueFormat.CustomPostfix:
                        // Only CustomPostfix stores decorationString. CustomPrefix ignores that
                        // argument and uses whatever _currentDecorationString already holds,
                        // either the serialized value or one from an earlier postfix call.
                        _currentDecorationString = decorationString;
                        ValueLabel.text = _currentValue + _currentDecorationString;
                        break;
                    case DepricatedLegacyValueFormat.CustomPrefix:
                        ValueLabel.text = _currentDecorationString + _currentValue;
                        break;
                    case DepricatedLegacyValueFormat.None:
                        ValueLabel.text = _currentValue + string.Empty;
                        break;
                }
            }

            if (IconSprite != null && !string.IsNullOrEmpty(iconSpriteName))
            {
                _currentIconSpriteName = iconSpriteName;
                IconSprite.gameObject.SetActive(true);
                // Capturing the width only once means later resizes are bounded by the original
                // width rather than by the last resized one.
                if (_maxIconWidth == 0)
                {
                    _maxIconWidth = IconSprite.width;
                }

                IconSprite.SetSpriteResizeToMaxSizeAndSnapByAspect(_currentIconSpriteName, _maxIconWidth);
                if (_isLegacy && ValueLabel != null && ValueLabel.leftAnchor.target != null)
                {
                    // Places the label's left edge 2 units past the icon's right edge in parent
                    // space: an icon at x 10 whose top-right corner lies at local x 20 gives 32.
                    ValueLabel.leftAnchor.absolute = Mathf.RoundToInt(IconSprite.transform.localPosition.x + IconSprite.localCorners[2].x + 2);
                }
            }
            else if (IconSprite != null)
            {
                _currentIconSpriteName = string.Empty;
                IconSprite.gameObject.SetActive(false);
                if (_isLegacy && ValueLabel != null && ValueLabel.leftAnchor.target != null)
                {
                    // With no icon, the label returns to a fixed left offset.
                    ValueLabel.leftAnchor.absolute = 18;
                }
            }
        }

        public void CheckValueForException(long secondValue)
        {
            // Example: after Setup with 100, a secondValue of 150 gives the exception colour and
            // 100 gives the normal one. Before any Setup, _cachedValue is long.MinValue, so every
            // other value counts as greater.
            var isPositive = secondValue > _cachedValue;
            SetIsException(isPositive);
        }
        
        public void SetIsException(bool isException)
        {
            if (!_isFirstTime && _cachedIsException == isException)
            {
                return;
            }

            _isFirstTime = false;
            _cachedIsException = isException;
            var color = isException ? _labelExceptionColor : _labelColor;
            var setupColor = NColoursHelper.Colour(color);
            ValueLabel.color = setupColor;
            // The effect uses the same RGB as the text, at alpha 0.3.
            ValueLabel.effectColor = new Color(setupColor.r, setupColor.g, setupColor.b, 0.3f);
        }

        private void Update()
        {
            if (_isExceptionGetter == null)
            {
                return;
            }

            SetIsException(_isExceptionGetter());
        }

        public enum DepricatedLegacyValueFormat
        {
            None,
            CommasFull,
            Short,
            Percent,
            CustomPostfix,
            CustomPrefix
        }
    }
}
