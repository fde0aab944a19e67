/*
 * Shows a required resource amount as a coloured "-amount" label with an optional glow, and sizes
 * its own widget to fit the label. The overload taking a resource type sets the icon and then
 * hands over to the amount-only overload, which does the rest.
 */
using UI.Helpers;
using UnityEngine;
using static SA.Shared.Logic.Storable.UserLogic.Resources;
using QUATELOR.Common.Helpers;
using SA.ExtensionMethods;
using QUATELOR.Common.Helpers.NConstants;

namespace UI.NScreens.NResourcesContextUseScreen
{
    public class NLackResourcesWidget : MonoBehaviour
    {
        [SerializeField] private UISprite _icon;
        [SerializeField] private UISprite _glow;
        [SerializeField] private UILabel _label;
        
        private                  double   _amountRequired;
        
        // ---------------------------------------------------------------------------------------
        
        public void Setup(Type rType, double amountRequired, ColourCode color = ColourCode.White, bool glowing = false)
        {
            _icon.SetSpriteResizeToHeightAndSnapWidthByAspect(CommonUIHelpers.GetIconResource(rType, CommonUIHelpers.SizeChart.L), _icon.width);
            
            Setup(amountRequired, color, glowing);
        }

        public void Setup(double amountRequired, ColourCode color = ColourCode.White, bool glowing = false)
        {
            // An amount within 0.001 of the last one returns early, so colour and glow change only
            // together with the amount.
            if (System.Math.Abs(_amountRequired - amountRequired) < 0.001f)
            {
                return;
            }

            _amountRequired = amountRequired;

            // NGUI colour markup wraps the text: the colour code, a minus sign, the rounded amount
            // split with commas, then [-] to close the colour.
            _label.text = "[" + NColoursHelper.ColourHex(color) + "]-" + CommonUIHelpers.DivideWithCommas(System.Math.Round(amountRequired)) + "[-]";
            
            // When glowing, the glow takes the label colour at half alpha; otherwise it is hidden
            // with alpha 0. A missing glow sprite is skipped in both cases.
            if (glowing && _glow != null)
            {
                _glow.color = NColoursHelper.Colour(color);
                _glow.alpha = 0.5f;
            }
            else if(!glowing && _glow != null)
            {
                _glow.alpha = 0f;
            }

            var uiWidget = gameObject.GetComponent<UIWidget>();
            
            if (uiWidget != null)
            {
                // The width covers the label's x offset plus its width plus 2. For example, an
                // offset of 30 and a width of 50 give 82.
                uiWidget.width = Mathf.RoundToInt(_label.transform.localPosition.x + _label.width + 2f);
            }
        }
    }
}
