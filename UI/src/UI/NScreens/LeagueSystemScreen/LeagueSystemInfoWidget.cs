/*
 * Shows the league system header, a description and an optional power requirement, and sizes its
 * panel to fit. Setup makes sure the view is initialized and freshly activated, hands the league
 * data to the view model, then copies the prepared texts into the labels. ShowTooltip and
 * SetWidthByContents are separate entry points. The first creates a localized tooltip next to the
 * target; the second lays out the content and sets the panel width from the measured bounds.
 */
using Assets.Scripts.UI.Helpers;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Localization;
using UI.Helpers;
using UI.NScreens.LeagueScreen.Model;
using UnityEngine;
using UI.NScreens.ShipyardScreen.Tooltips;

namespace UI.NScreens.LeagueSystemScreen
{
    public class LeagueSystemInfoWidget : ViewBase<LeagueSystemInfoWidgetViewModel>
    {
        private const string TooltipTextKey = "leaguesystem_info_popup";

        [SerializeField]
        private UILabel _headerTopLabel = null;
        [SerializeField]
        private UILabel _headerBottomLabel = null;
        [SerializeField]
        private UILabel _descriptionLabel = null;
        [SerializeField]
        private GameObject _powerWidget = null;
        [SerializeField]
        private UILabel _powerLabel = null;
        [SerializeField]
        private UITable _table = null;
        [SerializeField]
        private UIRect _helpshiftButton = null;
        [SerializeField]
        private Transform _content = null;

        [SerializeField]
        private GameObject _tooltipContentPrefab = null;
        [SerializeField] 
        private GameObject _tooltipTarget = null;
        [SerializeField]
        private int _widthOffset;

        public void Setup(LeagueType leagueType, LeagueLevel? leagueLevel, bool leagueLoaded = true)
        {
            if (!IsInitialized)
            {
                Initialize();
            }

            // Deactivating first means Activate always starts from a clean inactive state, even
            // when Setup is called again on an active widget.
            if (IsActive)
            {
                Deactivate(false);
            }
            
            Activate(null, false);
            // The view model is filled only after activation, and UpdateWidgets then reads its
            // properties.
            ViewModel.Setup(leagueType, leagueLevel, leagueLoaded);

            UpdateWidgets();
        }

        public void ShowTooltip()
        {
            // A new tooltip content object is created on each call.
            var tooltipContent = Instantiate(_tooltipContentPrefab);
            var textWidget = tooltipContent.GetComponent<UILabel>();
            textWidget.text = NLocaleSystem.GetString(TooltipTextKey);
            StandaloneWidgetHelper.ShowTooltip(tooltipContent, _tooltipTarget, TooltipContainer.TooltipPosition.Right, false);
        }

        [ContextMenu("Set Width by Contents")]
        public void SetWidthByContents()
        {
            // Layout and anchors are refreshed first so the measured bounds reflect the current
            // text.
            _table.Reposition();
            _helpshiftButton.UpdateAnchors();
            var contentBounds = NGUIMath.CalculateRelativeWidgetBounds(_content, _content);
            var panelWidget = GetComponent<UIWidget>();
            // Width is the content width plus the content's x offset plus the serialized padding.
            // For example, 300.7 wide at x 20 with _widthOffset 10 gives 300 + 20 + 10 = 330. Each
            // part is truncated separately.
            panelWidget.width = (int)contentBounds.size.x + (int)_content.localPosition.x + _widthOffset;
        }

        private void UpdateWidgets()
        {
            _headerTopLabel.text = ViewModel.TopLeaguesLabelText;
            _headerBottomLabel.text = ViewModel.BottomLeaguesLabelText;
            _headerBottomLabel.ProcessText(false, true);
            // A null or empty description hides the label. The view model does this when the
            // league is not loaded.
            _descriptionLabel.gameObject.SetActive(!string.IsNullOrEmpty(ViewModel.DescriptionText));
            _descriptionLabel.text = ViewModel.DescriptionText;
            _descriptionLabel.ProcessText(false, true);
            // The power block is hidden when there is no power text, for example for the top
            // league.
            _powerWidget.SetActive(!string.IsNullOrEmpty(ViewModel.PowerText));
            _powerLabel.text = ViewModel.PowerText;
        }
    }
}
