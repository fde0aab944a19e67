using System.Collections.Generic;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.Deprecated;
using QUATELOR.Common.Pools;
using QUATELOR.Widgets.Tables;
using UI.NScreens.LeagueRewardSubScreen;
using UI.NScreens.LeagueRewardSubScreen.Model;
using UnityEngine;

namespace UI.NScreens.EventsScreen
{
    /// <summary>
    /// Lays out one block of reward items in a table. On activation it shows or hides the header
    /// and sets the table's top offset to match. It then takes one item widget per reward from the
    /// shared pool into the table container, points each widget's drag handlers at the outer scroll
    /// view, anchors the table's left and right edges to the anchor widget and refreshes the
    /// layout. On deactivation it returns the same widgets to the pool and drops the anchors, and
    /// _usedItemWidgets is the record that links the two steps.
    /// </summary>
    public class EventRewardsRewardBlockView : ViewBase<EventRewardsRewardBlockViewModel, EventRewardsRewardBlockViewParams>
    {
        [SerializeField]
        private NTableWrapper _tableWrapper;

        [SerializeField]
        private UILabel _headerLabel;

        [SerializeField]
        private int _topOffsetWithHeader = 16;
        [SerializeField]
        private int _topOffsetWithoutHeader = 10;

        /// <summary>
        /// Tracks the widgets taken from the pool in OnActivated so that OnDeactivated can hand
        /// exactly those back.
        /// </summary>
        private List<LeagueRewardItem> _usedItemWidgets = new List<LeagueRewardItem>();

        #region Setup
        protected override void OnActivated(bool instantly)
        {
            // A null or empty header hides the label and switches to the smaller offset that
            // ignores header height.
            bool hasHeader = !string.IsNullOrEmpty(ViewModel.HeaderText);

            _headerLabel.cachedGameObject.SetActive(hasHeader);

            if (hasHeader)
            {
                _headerLabel.text = ViewModel.HeaderText;
                // Pushes the table below the header. For example, a 24-unit label with the default
                // 16 gives a top offset of 40.
                _tableWrapper.TopOffset = _headerLabel.height + _topOffsetWithHeader;
            }
            else
            {
                _tableWrapper.TopOffset = _topOffsetWithoutHeader;
            }

            bool hasScrollView = ViewParams.ScrollView != null;
            foreach (LeagueItemRewardInfo leagueItemRewardInfo in ViewModel.RewardItems)
            {
                LeagueRewardItem leagueRewardItem = ViewParams.ItemWidgetsPool.GetWidget(_tableWrapper.ContainerTransform);
                leagueRewardItem.transform.tag = "IgnoreChildrenBounds";
                foreach (UIDragScrollView scrollView in leagueRewardItem.DragScrollViews)
                {
                    scrollView.scrollView = ViewParams.ScrollView;
                    // The scroll view is optional in the params, so without one the drag handlers
                    // are switched off rather than left active with no target.
                    scrollView.enabled = hasScrollView;
                }

                _usedItemWidgets.Add(leagueRewardItem);
                leagueRewardItem.Setup(leagueItemRewardInfo);
            }

            UIWidget anchorWidget = ViewParams.AnchorWidget;
            UIWidget widget = _tableWrapper.Widget;
            // Sets anchors to update on demand, then sets the left and right anchors with an
            // offset of 5 and refreshes the table once, after all items have been placed.
            widget.updateAnchors = UIRect.AnchorUpdate.OnDemand;
            NAnchorsSeterUtil.SetLeftRightAnchor(widget, anchorWidget.cachedTransform, 5);
            _tableWrapper.RefreshWithTable();
        }

        protected override void OnDeactivated(bool instantly)
        {
            foreach (LeagueRewardItem leagueRewardItem in _usedItemWidgets)
            {
                ViewParams.ItemWidgetsPool.ReleaseWidget(leagueRewardItem);
            }

            // Clears the list so the next activation starts empty and released widgets are not
            // released twice.
            _usedItemWidgets.Clear();

            UIWidget widget = _tableWrapper.Widget;
            // Drops the anchor targets so the pooled block is not still tied to the previous
            // anchor widget when it is reused elsewhere.
            widget.leftAnchor.target = null;
            widget.rightAnchor.target = null;
        }
        #endregion
    }
}
