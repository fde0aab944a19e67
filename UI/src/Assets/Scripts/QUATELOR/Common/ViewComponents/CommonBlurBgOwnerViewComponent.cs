/*
 * Puts one shared blur material on a group of UI sprites. On initialization it writes three shader
 * parameters: a fixed vertical cut, a horizontal cut from Calculate plus the same constant, and
 * the screen size and corner vector from CameraRenderBehavior. It then assigns the material to
 * each listed sprite and marks the sprite dirty so it redraws. SetupBlurSprite gives a sprite
 * added later the same material.
 */
using System.Collections.Generic;
using QUATELOR;
using QUATELOR.Common.BaseMVVM;
using UnityEngine;

namespace Assets.Scripts.QUATELOR.Common.ViewComponents
{
    public class CommonBlurBgOwnerViewComponent : ViewComponentBase
    {
        [SerializeField] private Material _blurMaterial;
        [SerializeField] private List<UISprite> _blurSprites = new List<UISprite>();

        protected override void OnInitialized()
        {
            _blurMaterial.SetFloat("_VerticalCut", 0.078125f);
            _blurMaterial.SetFloat("_HorizontalCut", Calculate(1270, 700, true) + 0.078125f);
            _blurMaterial.SetVector("_ScreenSizeAndTopLeftCornerPosition",
                CameraRenderBehavior.ScreenSizeAndTopLeftCornerPosition);

            // Empty slots in the serialized list are skipped instead of failing.
            foreach (var sprite in _blurSprites)
            {
                if (sprite == null)
                {
                    continue;
                }

                sprite.material = _blurMaterial;
                sprite.SetDirty();
            }
        }

        public void SetupBlurSprite(UISprite _sprite)
        {
            _sprite.material = _blurMaterial;
            _blurSprites.Add(_sprite);
            _sprite.SetDirty();
        }

        /// <summary>
        /// Returns half the relative aspect difference. For 1270x700 on a 1920x1080 screen: (1.8143
        /// - 1.7778) / 1.8143 * 0.5 ≈ 0.0101. A screen wider than the image gives a negative
        /// result.
        /// </summary>
        static private float Calculate(int bgImageWidth, int bgImageHeight, bool fitsHorizontally)
        {
            int screenW = Screen.width;
            int screenH = Screen.height;

            float imageRatio = fitsHorizontally
                ? (float)bgImageWidth / bgImageHeight
                : (float)bgImageHeight / bgImageWidth;

            float screenRatio = fitsHorizontally
                ? (float)screenW / screenH
                : (float)screenH / screenW;

            float cTopleftCornerU = (imageRatio - screenRatio) / imageRatio * 0.5f;

            return cTopleftCornerU;
        }
    }
}
