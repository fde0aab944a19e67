/*
 * Paints a flag preview from a CorporationFlag. The logo visuals receive the flag, and the
 * foreground, background and flag colors are converted from shared colors onto the matching sprite
 * or texture. Each target is optional and is skipped when unassigned. Reset puts the flag sprite
 * back to a default color captured in OnEnable.
 */
using Client.Helpers;
using Game.LocalMode.Behaviour.Buildings;
using SA.Shared.Logic.Storable.Corporations;
using UnityEngine;

namespace UI.NScreens.NCorporationFlagSelectionScreen
{
    public class NCorporationFlagWidgetScript : MonoBehaviour
    {
        [SerializeField]
        protected UISprite FrontLayerTexture;
        [SerializeField]
        protected UITexture BackLayerTexture;
        [SerializeField]
        protected UITexture FlagSprite;
        [SerializeField]
        protected CorporationLogoVisuals CorporationLogo;

        private Color _spriteColor;

        private void OnEnable()
        {
            // The default color is captured on each enable, using the flag sprite's alpha at that
            // moment, or full opacity when there is no flag sprite.
            _spriteColor = new Color(0x20 / 255f, 0x84 / 255f, 0xca / 255f, FlagSprite == null ? 1f : FlagSprite.alpha);
        }

        /// <summary>
        /// A backgroundColorAlpha of -1 keeps the shared color's own alpha. Values up to 255 are
        /// scaled to 0–1, so 128 gives about 0.502. Values above 255 give full opacity.
        /// </summary>
        public void Init(CorporationFlag flag, int backgroundColorAlpha = -1)
        {
            if (CorporationLogo != null)
            {
                CorporationLogo.SetFlag(flag);
            }
            
            if (FrontLayerTexture != null)
            {
                FrontLayerTexture.color = SharedSpriteHelper.SharedToColor(flag.Foreground.Color);
            }

            if (BackLayerTexture != null)
            {
                Color color = SharedSpriteHelper.SharedToColor(flag.Background.Color);
                if (backgroundColorAlpha != -1)
                {
                    color.a = backgroundColorAlpha <= 255 ? backgroundColorAlpha / 255f : 1f;
                }
                BackLayerTexture.color = color;
            }

            if (FlagSprite != null)
            {
                FlagSprite.color = SharedSpriteHelper.SharedToColor(flag.Color);
            } 
        }

        /// <summary>
        /// Only the flag sprite is reset; the layer colors and logo keep what Init last set.
        /// </summary>
        public void Reset()
        {
            if (FlagSprite != null)
            {
                FlagSprite.color = _spriteColor;
            }
        }
    }
}
