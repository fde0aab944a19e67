/*
 * Builds reward block views only while a foldable section is open. When the fold starts
 * unwrapping, earlier blocks are released to the view's pool. It then takes one pooled block per
 * entry in View.RewardBlocks, activates it with the shared item pool, table widget and scroll
 * view, and refreshes the table. When the fold animation ends folded, or the component
 * deactivates, every block goes back to the pool. _rewardBlocks records which pooled views this
 * component currently holds.
 */
namespace UI.NScreens.EventsScreen
{
    using System;
    using System.Collections.Generic;
    using QUATELOR.Common.BaseMVVM;
    using QUATELOR.Widgets;
    using QUATELOR.Widgets.Tables;
    using UnityEngine;

    using UI.NScreens.LeagueRewardSubScreen.Model;

    public class RewardBlockMasterViewComponent : ViewComponentBase<IRewardBlockMasterView>
    {
        /// <summary>
        /// Pairs an optional header with a reward list; the one-argument constructor leaves the
        /// header null.
        /// </summary>
        public class RewardBlockParams
        {
            public string HeaderText;
            public List<LeagueItemRewardInfo> Rewards;

            public RewardBlockParams(string headerText, List<LeagueItemRewardInfo> rewards)
            {
                HeaderText = headerText;
                Rewards = rewards;
            }

            public RewardBlockParams(List<LeagueItemRewardInfo> rewards)
            {
                HeaderText = null;
                Rewards = rewards;
            }
        }

        [SerializeField]
        private SizePositionAnimatedFollowWidgetComponent _followWidget;
        
        [SerializeField]
        private FoldWidgetComponent _foldComponent;

        [SerializeField]
        private NTableWrapper _tableWrapper;

        /// <summary>
        /// Holds the views taken from the pool since the last release, so each is returned once.
        /// </summary>
        private List<EventRewardsRewardBlockView> _rewardBlocks = new List<EventRewardsRewardBlockView>(2);

        #region Common

        protected override void OnInitialized()
        {
            // The table orders children by name, so block order follows the transform names set in
            // SetupRewardBlockView.
            _tableWrapper.Container.sorting = UITable.Sorting.Alphabetic;
        }
        protected override void OnActivated(bool instantly)
        {
        }

        protected override void OnDeactivated(bool instantly)
        {
            ReleaseRewardBlockViews();
        }

        #endregion

        #region RewardBlocks

        private void SetupRewardBlockView(int index, string headerText, List<LeagueItemRewardInfo> rewards)
        {
            var viewParams = new EventRewardsRewardBlockViewParams(headerText, rewards, View.ItemWidgetsPool, _tableWrapper.Widget, View.ScrollView);
            var newRewardBlock = View.RewardBlockViewsPool.GetView(_tableWrapper.ContainerTransform);
            // The name is the table's sort key, built from the block's position in
            // View.RewardBlocks.
            newRewardBlock.transform.name = "RewardBlock_" + index;
            _rewardBlocks.Add(newRewardBlock);
            newRewardBlock.Activate(viewParams);
        }

        #endregion

        #region Events

        protected override void Subscribe()
        {
            _foldComponent.OnFoldUnwrapping.Subscribe(FoldUnwrapping);
            _followWidget.OnAnimationFinished.Subscribe(FoldAnimationFinished);
        }

        protected override void Unsubscribe()
        {
            _foldComponent.OnFoldUnwrapping.Del(FoldUnwrapping);
            _followWidget.OnAnimationFinished.Del(FoldAnimationFinished);
        }

        private void FoldUnwrapping()
        {
            // Releasing first means unwrapping again rebuilds the blocks instead of adding
            // duplicates.
            ReleaseRewardBlockViews();

            for (int i = 0; i < View.RewardBlocks.Count; i++)
            {
                var rewardBlock = View.RewardBlocks[i];
                SetupRewardBlockView(i, rewardBlock.HeaderText, rewardBlock.Rewards);
            }

            // The table is refreshed once, after all blocks exist, rather than once per block.
            _tableWrapper.RefreshWithTable();
        }

        private void FoldAnimationFinished()
        {
            // Only the end of a fold animation releases blocks; when an unfold finishes, the
            // blocks stay.
            if (_foldComponent.IsFolded)
            {
                ReleaseRewardBlockViews();
            }
        }

        #endregion

        #region Private

        private void ReleaseRewardBlockViews()
        {
            foreach (var rewardBlock in _rewardBlocks)
            {
                View.RewardBlockViewsPool.ReleaseView(rewardBlock);
            }

            // The list is emptied after release so it no longer refers to views the pool now owns.
            _rewardBlocks.Clear();
        }

        #endregion
    }
}
