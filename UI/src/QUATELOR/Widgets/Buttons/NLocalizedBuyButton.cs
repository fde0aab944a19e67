/*
 * An NBaseButton with a localized caption and a price label. A price can be set as ready text, or
 * as a number coloured green when hasEnough is true and yellow otherwise, unless DefaultCostColor
 * keeps the label's own colour. A numeric price either counts through NAnimatedData or is written
 * at once in shortened form. The first numeric update after each enable animates from zero, and
 * later updates pass -1 as the start.
 */
using QUATELOR.Common.Helpers.NConstants;
using UI.Helpers;
using UnityEngine;

namespace QUATELOR.Widgets.Buttons
{
    using Localization;
    using Widgets.Labels;
    using Common;

    [ExecuteInEditMode]
    public class NLocalizedBuyButton : NBaseButton
    {
        public UILabel LabelPrice;

        public QUATELORLabelLocale ButtonName;

        public string LocaleStringId;

        public bool DefaultCostColor;

        /// <summary>
        /// Holds the numeric price last shown, so a repeated value skips both the animation and the
        /// text rewrite.
        /// </summary>
        private NAnimatedData _priceLabelNAnimatedData = new NAnimatedData();

        /// <summary>
        /// True until the first numeric SetCost after enabling; OnDisable resets it.
        /// </summary>
        private bool _startFromZero = true;

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            _startFromZero = true;

            base.OnDisable();
        }

        public void Setup(string buttonID)
        {
            ButtonName.Set(buttonID);
        }

        public void SetCostWithGreenColor(string cost = "")
        {
            var colour = NColoursHelper.Colour(ColourCode.TextGreen);
            // The label is written only when it differs, so repeated calls leave an unchanged
            // label untouched.
            if (LabelPrice.color != colour && !DefaultCostColor)
            {
                LabelPrice.color = colour;
            }

            if (LabelPrice.text != cost)
            {
                LabelPrice.text = cost;
            }
        }

        public void SetCost(string cost = "")
        {
            if (LabelPrice.text != cost)
            {
                LabelPrice.text = cost;
            }
        }

        public void SetCost(double cost, bool hasEnough, bool animate = true)
        {
            var colour = NColoursHelper.Colour(hasEnough
                ? ColourCode.TextGreen
                : ColourCode.TextYellow);
            if (LabelPrice.color != colour && !DefaultCostColor)
            {
                LabelPrice.color = colour;
            }

            // Example: after an enable, SetCost(1500, true) turns the label green and animates it
            // from 0 to 1500. A following SetCost(1500, false) turns it yellow but leaves the
            // number alone.
            if (_priceLabelNAnimatedData.Current != cost)
            {
                if (animate)
                {
                    _priceLabelNAnimatedData.Animate(LabelPrice, cost, _startFromZero ? 0 : -1, NAnimatedData.ReductFormat, null, false);
                }
                else
                {
                    var reductValue = CommonUIHelpers.ReductValue(cost, true, Common.Helpers.NFormatHelperEnums.NumberShorting.Any);
                    LabelPrice.text = reductValue;
                    _priceLabelNAnimatedData.Current = cost;
                }
            }

            _startFromZero = false;
            // Non-animated calls always end with Current equal to cost, even when the value was
            // unchanged.
            if (!animate)
            {
                _priceLabelNAnimatedData.Current = cost;
            }
        }

        public void SetText(string text)
        {
            ButtonName.SetText(text);
        }
    }
}
