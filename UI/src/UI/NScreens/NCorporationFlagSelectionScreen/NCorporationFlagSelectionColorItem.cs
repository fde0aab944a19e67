/*
 * Color swatch widget whose color is the round sprite's tint, so GetColor returns what SetColor
 * last applied; SetLabels fills the color and type labels.
 */
using UnityEngine;

namespace UI.NScreens.NCorporationFlagSelectionScreen
{
    public class NCorporationFlagSelectionColorItem : MonoBehaviour
    {
        #region Serialization

        [SerializeField]
        protected UISprite RoundSprite;
        [SerializeField]
        protected UILabel LabelColor;
        [SerializeField]
        protected UILabel LabelItemType;

        #endregion

        #region Public members
        public Color GetColor()
        {
            return RoundSprite.color;
        }

        public void SetColor(Color color)
        {
            RoundSprite.color = color;
        }

        public void SetLabels(string firstString, string secondString)
        {
            LabelColor.text = firstString;
            LabelItemType.text = secondString;
        }
        #endregion
    }
}
