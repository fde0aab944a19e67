/*
 * Shows one pooled timeline entry per timeline in the view model, laid out in a table. The list is
 * rebuilt on activation and whenever the view model reports a change, while subscribed. Entries
 * come from and go back to the pool in the view params; deactivation releases them, but
 * deinitialization only deinitializes them.
 */
using System.Collections.Generic;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Widgets.Tables;
using UnityEngine;

namespace UI.NScreens.NLocalMapScreen
{
    public class LocalModeTimelinesView : ViewBase<LocalModeTimelinesViewModel, LocalModeTimelinesViewParams>
    {
        [SerializeField]
        private NTable _table;
        [SerializeField]
        private List<LocalModeTimelineView> _timelineViews = new List<LocalModeTimelineView>();
        
        private Transform _tableTransform;
        
        /// <summary>
        /// The table's transform is fetched once, on first use, then cached.
        /// </summary>
        private Transform TableTransform => _tableTransform ??= _table.transform;
        
        protected override void OnDeinitialized()
        {
            // Entries are deinitialized here rather than released to the pool.
            _timelineViews.ForEach(view => 
            {
                view.Deinitialize();
            });
            _timelineViews.Clear();
        }

        protected override void OnActivated(bool instantly)
        {
            Refresh();
        }

        protected override void OnDeactivated(bool instantly)
        {
            _timelineViews.ForEach(view =>
            {
                ViewParams.Pool.Release(view);
            });
            _timelineViews.Clear();
        }

        protected override void Subscribe()
        {
            ViewModel.OnTimelinesChanged += TimelinesChanged;
        }

        protected override void Unsubscribe()
        {
            ViewModel.OnTimelinesChanged -= TimelinesChanged;
        }

        private void Refresh()
        {
            // Entries from an earlier refresh are left as they are when hiding. A free process slot
            // is an entry of its own, so only a building that lists nothing hides the panel.
            if (!ViewModel.HasActiveTimelinesOrProcessSlots)
            {
                Hide();
                return;
            }
            
            Show();

            // Every earlier entry goes back to the pool first, so a refresh with fewer timelines
            // leaves no stale rows.
            _timelineViews.ForEach(view =>
            {
                ViewParams.Pool.Release(view);
            });
            _timelineViews.Clear();
            
            for (var i = 0; i < ViewModel.Timelines.Count; i++)
            {
                var instantiate = ViewParams.Pool.Get(TableTransform, i);
                // Each entry is activated instantly with its own timeline.
                instantiate.Activate(new LocalModeTimelineViewParams(ViewModel.Timelines[i]), true);
                _timelineViews.Add(instantiate);
            }

            // The table is laid out once, after every entry has been added.
            _table.Reposition();
        }

        private void Show()
        {
            gameObject.SetActive(true);
        }
        
        private void Hide()
        {
            gameObject.SetActive(false);
        }
        
        private void TimelinesChanged()
        {
            Refresh();
        }
    }
}
