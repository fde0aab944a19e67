/*
 * Fills one resource row of a report with formatted captured and total amounts, and can open a
 * breakdown tooltip when the row is clicked. A battle report calls the four-argument Setup, which
 * writes the total, resources and debris labels and enables the tooltip. An espionage report calls
 * the one-argument Setup, which writes only the espionage label and disables the tooltip. OnClick
 * checks the flag left by whichever Setup ran last.
 */
using System;
using QUATELOR;
using QUATELOR.Common;
using QUATELOR.Common.Helpers;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using SA.Shared;
using SA.Shared.Logic;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Utilities;
using UI.Helpers;
using UnityEngine;

namespace UI.NScreens
{
    public class ReportResourceWidget : MonoBehaviour
    {
        [SerializeField] private UILabel _totalLabel = null;
        [SerializeField] private UILabel _resourcesLabel = null;
        [SerializeField] private UILabel _debrisLabel = null;
        [SerializeField] private UILabel _espionageLabel = null;
        [SerializeField] private Color _capturedTextColor = default;
        [SerializeField] private Color _lostTextColor = default;
        [SerializeField] private Color _totalTextColor = default;
        [SerializeField] private UIWidget _tooltipTarget = null;
        [SerializeField] private GameObject _tooltipPrefab = null;
        [SerializeField] private bool _hasDebris = false;
        /// <summary>
        /// Set by whichever Setup overload ran last and read by OnClick; it stays false until a
        /// battle Setup runs.
        /// </summary>
        private bool _showTooltip = false;

        /// <summary>
        /// The total shown is captured resources plus captured debris; the report totals appear
        /// only after the slash in the resources and debris labels.
        /// </summary>
        public void Setup(double capturedResources, double totalResources, double capturedDebris, double totalDebris)
        {
            double total = capturedResources + capturedDebris;
            string totalText = CommonUIHelpers.ReductValue(total);
            
            // Colors are chosen from the rounded value, so tiny negatives still count as captured:
            // -0.4 rounds to 0 and gets the captured color, while -0.6 rounds to -1 and gets the
            // lost color. The total label's color follows capturedResources alone, not the summed
            // total.
            Color totalTextColor = (long) Math.Round(capturedResources) >= 0 ? _capturedTextColor : _lostTextColor;
            Color resourcesTextColor = (long) Math.Round(capturedResources) >= 0 ? _capturedTextColor : _lostTextColor;
            Color debrisTextColor = (long) Math.Round(capturedDebris) >= 0 ? _capturedTextColor : _lostTextColor;
            
            // The captured part gets its own color and the part after the slash uses
            // _totalTextColor; both numbers go through the same ReductValue formatter.
            string resourcesText = ValueFormatHelper.FormatWithSlash(capturedResources, totalResources, value => CommonUIHelpers.ReductValue(value), resourcesTextColor, _totalTextColor);
            string debrisText = ValueFormatHelper.FormatWithSlash(capturedDebris, totalDebris, value => CommonUIHelpers.ReductValue(value), debrisTextColor, _totalTextColor);

            _totalLabel.text = totalText;
            _totalLabel.color = totalTextColor;
            _resourcesLabel.text = resourcesText;
            _debrisLabel.text = debrisText;
            _showTooltip = true;
        }

        /// <summary>
        /// Espionage variant: it writes only _espionageLabel and turns the tooltip off, so the
        /// battle labels keep whatever they held before.
        /// </summary>
        public void Setup(double resources)
        {
            _espionageLabel.text = CommonUIHelpers.ReductValue(resources);
            _showTooltip = false;
        }

        /// <summary>
        /// Unity message-style handler with no caller in this code; NGUI's event system sends
        /// OnClick to the clicked object.
        /// </summary>
        private void OnClick()
        {
            if (!_showTooltip)
            {
                return;
            }
            
            // Each allowed click instantiates a new tooltip from the prefab and passes _hasDebris
            // so the tooltip knows whether to include the debris part.
            var content = Core.Utilities.GameObject.GameObjectUtilities.Instantiate(_tooltipPrefab);
            var tooltip = content.GetComponent<TooltipReportResources>();
            tooltip.Setup(_hasDebris);
            
            var tooltipParams = new NStandalones.TooltipContainerParams
            {
                Content = content.gameObject,
                Target = _tooltipTarget.gameObject,
                TooltipPosition = UI.NScreens.ShipyardScreen.Tooltips.TooltipContainer.TooltipPosition.Bottom,
                BackgroundFlip = UIBasicSprite.Flip.Vertically,
                IgnoreChildrenBounds = true,
            };
            QUATELORSystem.Instance.TooltipContainerStandaloneWidget.Show(tooltipParams);
        }
    }
}
