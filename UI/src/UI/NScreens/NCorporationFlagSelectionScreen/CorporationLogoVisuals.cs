using Client.Helpers;
using SA.Shared.Logic.Storable.Corporations;
using UnityEngine;

namespace UI.NScreens.NCorporationFlagSelectionScreen
{
    /// <summary>
    /// The two-layer corporation logo drawn by the logo shader on its texture: the emblem (front layer) and the
    /// substrate (back layer), each picked from the logo atlas by its cell offset and tinted with its colour. Changes
    /// show after UpdateMaterial.
    /// </summary>
    public class CorporationLogoVisuals : MonoBehaviour
    {
        private static readonly int Color1Id = Shader.PropertyToID("_Color1");
        private static readonly int Color2Id = Shader.PropertyToID("_Color2");
        private static readonly int OffsetsId = Shader.PropertyToID("_LayerOffsets");

        [SerializeField] private UITexture _texture;

        public Color LogoColor1 = Color.white;
        public Color LogoColor2 = Color.white;
        public int LogoFrontLayerX;
        public int LogoFrontLayerY;
        public int LogoBackLayerX;
        public int LogoBackLayerY;

        private Material _material;

        public void SetFlag(CorporationFlag flag)
        {
            LogoColor1 = SharedSpriteHelper.SharedToColor(flag.Foreground.Color);
            LogoColor2 = SharedSpriteHelper.SharedToColor(flag.Background.Color);
            LogoFrontLayerX = flag.Foreground.OffsetX;
            LogoFrontLayerY = flag.Foreground.OffsetY;
            LogoBackLayerX = flag.Background.OffsetX;
            LogoBackLayerY = flag.Background.OffsetY;
            UpdateMaterial();
        }

        /// <summary>
        /// Writes the colours and layer offsets to the texture's own copy of the logo material.
        /// </summary>
        public void UpdateMaterial()
        {
            var texture = _texture != null ? _texture : (_texture = GetComponent<UITexture>());
            if (texture == null || texture.material == null)
            {
                return;
            }

            if (_material == null)
            {
                _material = new Material(texture.material);
                texture.material = _material;
            }

            _material.SetColor(Color1Id, LogoColor1);
            _material.SetColor(Color2Id, LogoColor2);
            _material.SetVector(OffsetsId, new Vector4(LogoFrontLayerX, LogoFrontLayerY, LogoBackLayerX, LogoBackLayerY));
            texture.MarkAsChanged();
        }
    }
}
