/*
 * Runs the reports screen from its view model's Mode. On activation it selects the tab whose id
 * equals the mode's value and sets up the list view with that mode's category. Later tab
 * selections call ShowList, which changes the mode and passes new params to the list. The menu
 * button opens a context menu whose single option calls the view model's ReadAll.
 */
using Core.Utilities.Extensions;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Widgets;
using UnityEngine;

namespace UI.NScreens
{
    /// <summary>
    /// The reports screen: a tab per list mode (tab ids are the <see cref="ReportsListMode"/> values) and the list of
    /// the selected tab's reports.
    /// </summary>
    public class ReportsScreenView : ScreenViewBase<ReportsScreenViewModel, ReportsScreenParameters>
    {
        private const string TabGroupId = "ReportsScreenTabs";

        [SerializeField] private ReportsListView _listView;
        [SerializeField] private NAnimatedTab[] _tabs;
        [SerializeField] private UIButton _menuButton;

        protected override void OnInitialized()
        {
            if (_tabs != null)
            {
                foreach (var tab in _tabs)
                {
                    // Every tab gets the same group id, which is the key used by
                    // SwitchGroupTabToId and by the state-change subscription in Subscribe.
                    tab.GroupId = TabGroupId;
                    tab.WarmUp();
                }
            }
        }

        protected override void OnActivated(bool instantly)
        {
            NAnimatedTab.SwitchGroupTabToId(TabGroupId, (int)ViewModel.Mode, instantly);
            ShowList(ViewModel.Mode);
        }

        protected override void OnDeactivated(bool instantly)
        {
            _listView.Deactivate(true);
        }

        protected override void Subscribe()
        {
            NAnimatedTab.SubscribeToStateChange(TabGroupId, OnTabChanged);
            if (_menuButton != null)
            {
                // AddIfNotPresent and RemoveIfPresent keep a single click handler, even if
                // Subscribe or Unsubscribe runs more than once.
                _menuButton.onClick.AddIfNotPresent(ShowMenu);
            }
        }

        protected override void Unsubscribe()
        {
            NAnimatedTab.UnsubscribeToStateChange(TabGroupId, OnTabChanged);
            if (_menuButton != null)
            {
                _menuButton.onClick.RemoveIfPresent(ShowMenu);
            }
        }

        /// <summary>
        /// The list's menu: read all the reports of the shown tab.
        /// </summary>
        private void ShowMenu()
        {
            var readAll = new ReportsReadAllOption { OnClickHandler = ViewModel.ReadAll };
            QUATELOR.QUATELORSystem.Instance.ShowContextMenu(
                new UI.NStandalones.ContextMenuStandaloneWidget.Parameters(new UI.NStandalones.BaseContextMenuOption[] { readAll }, _menuButton.transform.position));
        }

        private void OnTabChanged(int tabId, bool selected)
        {
            // Deselection events are ignored, and so are events that arrive while the screen is
            // inactive; only a newly selected tab on an active screen changes the list.
            if (!selected || !IsActive)
            {
                return;
            }

            ShowList((ReportsListMode)tabId);
        }

        private void ShowList(ReportsListMode mode)
        {
            // The mode is set before CurrentCategory is read, so the category belongs to the new
            // mode. A null category leaves the list view showing what it showed before.
            ViewModel.SetMode(mode);
            var category = ViewModel.CurrentCategory;
            if (category == null)
            {
                return;
            }

            _listView.Setup(new ReportsListParams(mode, category));
        }
    }
}
