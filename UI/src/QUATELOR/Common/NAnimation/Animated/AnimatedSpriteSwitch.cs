/*
 * Switches a UISprite between the sprite names in a list, chosen by a truncated float index, and
 * resizes it to the new atlas entry. Init caches the sprite, records its size in
 * OriginalSpriteSize and seeds the list with the current name. LateUpdate calls SwitchInternal
 * only when the truncated index changed or SetDirty was called. SwitchInternal does one of three
 * things: it sizes from the atlas entry, keeping the aspect on an anchored axis, and stores the
 * result; it fits the entry inside OriginalSpriteSize; or it copies that size when DisableFit is
 * set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUATELOR.Common.NAnimation.Animated
{
    [Serializable]
    [ExecuteInEditMode]
    [RequireComponent(typeof (UISprite))]
    public class AnimatedSpriteSwitch : MonoBehaviour
    {
        public List<string> AvaliableStates;
        /// <summary>
        /// Target size for fitting; replaced after each switch on the atlas-size path.
        /// </summary>
        public Vector2 OriginalSpriteSize;
        public float CurrentSpriteIndex = -1.0f; // used for animating
        public bool UseOriginalSpriteSize;
        public bool DisableFit; 

        public float m_CurrentSpriteIndex
        {
            get { return CurrentSpriteIndex; }
            set { CurrentSpriteIndex = value; }
        }

        /// <summary>
        /// Set by SetDirty or by a failed atlas lookup; makes the next LateUpdate apply the current
        /// index again.
        /// </summary>
        [HideInInspector] private bool _isDirty;
        private bool _initialized;
        private UISprite _sprite;
        private int _currentSpriteIndex = -1; // used internally to prevent repeating

        protected void OnEnable()
        {
            Init();
            LateUpdate();
        }

        protected void LateUpdate()
        {
            if (_sprite == null)
            {
                return;
            }

            if (AvaliableStates == null || AvaliableStates.Count < 2)
            {
                // Fewer than two names turn the component off, and it runs again only after being
                // re-enabled.
                enabled = false;
                return;
            }

            // Truncated toward zero, so 0.99 still selects index 0.
            int intCurrentSpriteIndex = (int) CurrentSpriteIndex;
            if (_currentSpriteIndex == intCurrentSpriteIndex && (!_isDirty))
            {
                return;
            }

            _isDirty = false;
            // Indices outside the list, including negative ones, are logged and skipped.
            if (intCurrentSpriteIndex < 0 || AvaliableStates.Count <= intCurrentSpriteIndex)
            {
                Debug.LogError("AnimatedSpriteSwitch Error: Can't set sprite because index \"" + intCurrentSpriteIndex +
                               "\" is not defined in AvaliableStates list for " + gameObject.name);
                return;
            }

            SwitchInternal(intCurrentSpriteIndex);
        }

        private void SwitchInternal(int intCurrentSpriteIndex)
        {
            _sprite.spriteName = AvaliableStates[intCurrentSpriteIndex];
            UISpriteData uiSpriteData = _sprite.GetAtlasSprite();
            if (uiSpriteData == null)
            {
                // The atlas has no such sprite, so the switch is retried every frame while it
                // stays missing.
                _isDirty = true;
                return;
            }

            // UseOriginalSpriteSize, or a zero OriginalSpriteSize, takes the branch that keeps the
            // stored size.
            if (!UseOriginalSpriteSize && OriginalSpriteSize != Vector2.zero)
            {
                if (!_sprite.isAnchoredHorizontally)
                {
                    if (_sprite.isAnchoredVertically)
                    {
                        _sprite.width = _sprite.height * uiSpriteData.width / uiSpriteData.height;
                    }
                    else
                    {
                        _sprite.width = uiSpriteData.width;
                    }
                }

                if (!_sprite.isAnchoredVertically)
                {
                    if (_sprite.isAnchoredHorizontally)
                    {
                        // Height follows the anchored width with the atlas aspect: width 120 and a
                        // 60x30 entry give 120*30/60 = 60.
                        _sprite.height = _sprite.width * uiSpriteData.height / uiSpriteData.width;
                    }
                    else
                    {
                        _sprite.height = uiSpriteData.height;
                    }
                }

                // Fed back so a later switch in the fitting branch uses this size.
                OriginalSpriteSize = _sprite.localSize;
            }
            else
            {
                if (DisableFit)
                {
                    _sprite.width = (int) OriginalSpriteSize.x;
                    _sprite.height = (int) OriginalSpriteSize.y;
                }
                else
                {
                    // Example: a 50x100 entry fitted into 100x100 has aspect 0.5, below 1, so
                    // heights are matched with scale 1, giving 50x100.
                    Vector2 spriteSize = this.FitRect(new Vector2(uiSpriteData.width, uiSpriteData.height), OriginalSpriteSize);
                    if (!_sprite.isAnchoredHorizontally)
                    {
                        _sprite.width = Mathf.RoundToInt(spriteSize.x);
                    }

                    if (!_sprite.isAnchoredVertically)
                    {
                        _sprite.height = Mathf.RoundToInt(spriteSize.y);
                    }
                }
            }

            _sprite.SetDirty();

            _currentSpriteIndex = intCurrentSpriteIndex;
        }

        private void Init()
        {
            if (_initialized)
            {
                return;
            }

            if (_sprite == null)
            {
                _sprite = GetComponent<UISprite>();
            }

            if (OriginalSpriteSize == Vector2.zero)
            {
                // A zero size counts as unset and takes the sprite's current size.
                OriginalSpriteSize = _sprite.localSize;
            }

            if (AvaliableStates == null)
            {
                AvaliableStates = new List<string>();
            }

            if (AvaliableStates.Count == 0)
            {
                // An empty list gets the current sprite name, which alone still leaves the
                // component disabled by LateUpdate.
                AvaliableStates.Add(_sprite.spriteName);
            }

            _initialized = true;
        }

        private Vector2 FitRect(Vector2 inner, Vector2 to)
        {
            // The aspect ratios decide whether width or height sets the uniform scale.
            var innerAspect = inner.x/inner.y;
            var toAspect = to.x/to.y;

            var fitScale = (innerAspect >= toAspect) ? to.x/inner.x : to.y/inner.y;

            var newLength = inner.x*fitScale;
            var newHeight = inner.y*fitScale;

            return new Vector2(newLength, newHeight);
        }

        public void SetDirty()
        {
            _isDirty = true;
        }
    }
}
