using Client.Helpers;
using SA.Shared.Logic.Storable.Corporations;
using UI.NScreens.NCorporationFlagSelectionScreen;
using UnityEngine;

namespace Game.LocalMode.Behaviour.Buildings
{
    /// <summary>
    /// Shows a corporation flag: the cloth tinted with the flag colour and the two-layer logo on it.
    /// The colours of the last flag set stay readable here.
    /// </summary>
    public class FlagVisuals : MonoBehaviour
    {
        private static readonly int ColorId = Shader.PropertyToID("_Color");

        [SerializeField] private Renderer _flagRenderer;
        [SerializeField] private CorporationLogoVisuals _logo;

        public Color FlagColor = Color.white;
        public Color LogoColor1 = Color.white;
        public Color LogoColor2 = Color.white;

        public void SetFlag(CorporationFlag flag)
        {
            FlagColor = SharedSpriteHelper.SharedToColor(flag.Color);
            LogoColor1 = SharedSpriteHelper.SharedToColor(flag.Foreground.Color);
            LogoColor2 = SharedSpriteHelper.SharedToColor(flag.Background.Color);

            if (_flagRenderer != null && _flagRenderer.material != null)
            {
                _flagRenderer.material.SetColor(ColorId, FlagColor);
            }

            if (_logo != null)
            {
                _logo.SetFlag(flag);
            }
        }
    }
}
