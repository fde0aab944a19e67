/*
 * Shows one unit parameter value with an optional boost percentage, and opens a buff tooltip when
 * its button is tapped and a buff type is known. Setup stores the runtime buff type, hands the
 * value to the base class and then calls SetBoost, which swaps the icon frames and fills the boost
 * label. The click handler is attached in OnEnable and removed in OnDisable, so the button reacts
 * only while the widget is enabled. A buff type given to Setup takes priority over the one set in
 * the inspector.
 */
using System.Linq;
using Assets.Scripts.UI.Helpers;
using Core.Utilities.Extensions;
using QUATELOR.Common;
using QUATELOR.Common.Helpers;
using QUATELOR.Widgets.Labels;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NScreens.ShipyardScreen.Tooltips;
using UnityEngine;

namespace UI.NWidgets.V2
{
    public class NWidgetUnitParam : NWidgetParamBase
    {
        #region Inspector

        [SerializeField] protected GameObject             DefaultIconFrame;
        [SerializeField] protected GameObject             BoostedIconFrame;
        [SerializeField] protected NLabel                 BoostLabel;
        [SerializeField] protected UIButton               ParamButton;
        [SerializeField] protected QUATELOR.Widgets.Buttons.NButonContentScale ButtonContentScale;

        [SerializeField] protected BoostTypes TooltipBoostType;
        /// <summary>
        /// Buff type supplied at runtime through Setup. The default value means "none", in which
        /// case TooltipBoostType from the inspector is used instead.
        /// </summary>
        private BoostTypes _buffType = default;
        [SerializeField] protected TooltipContainer.TooltipPosition TooltipPosition = TooltipContainer.TooltipPosition.Top;

        #endregion

        /// <summary>
        /// Calling Setup again without buffType resets _buffType to default, so the inspector value
        /// applies again.
        /// </summary>
        public void Setup(long paramValue, float boostPercent, string paramName = null, string spriteName = null, BoostTypes buffType = default)
        {
            _buffType = buffType;
            InternalSetupLongValue(paramValue, paramName: paramName, spriteName: spriteName);
            SetBoost(boostPercent);
        }

        public void SetBoost(float boostPercent)
        {
            // Any nonzero boost counts, positive or negative. For example, 0 shows the default
            // frame with an empty label, while -5 shows the boosted frame and a signed percent in
            // parentheses.
            var hasBoost = Mathf.Abs(boostPercent) > float.Epsilon;
            DefaultIconFrame.SetActive(!hasBoost);
            BoostedIconFrame.SetActive(hasBoost);
            BoostLabel.text = hasBoost ? $"({ValueFormatHelper.ApplyFormatFloat(boostPercent, NFormatHelperEnums.ValueFormatDouble.PercentWithSign)})" : string.Empty;
            BoostLabel.UpdateAnchors();
        }

        private void OnEnable()
        {
            ParamButton.onClick.AddIfNotPresent(ParamButtonPressed);
        }

        private void OnDisable()
        {
            ParamButton.onClick.RemoveIfPresent(ParamButtonPressed);
        }

        private void ParamButtonPressed()
        {
            // With neither type set there is no buff to describe, so the tap is ignored.
            if (_buffType == default && TooltipBoostType == default)
                return;

            var boostType = _buffType == default ? TooltipBoostType : _buffType;
            // If the user currently owns a buff of this type, the tooltip for that active buff is
            // shown. Otherwise a generic tooltip for the buff type is shown.
            var buff = GameClient.Instance.User.Buffs.GetBuffsOfType(boostType).FirstOrDefault();
            if (buff != null)
                StandaloneWidgetHelper.ShowTooltipBuff(boostType, ParamButton.gameObject, TooltipPosition);
            else
                StandaloneWidgetHelper.ShowTooltipBuffType(boostType, ParamButton.gameObject, TooltipPosition);
        }
    }
}
