/*
 * Lists one category's reports by keeping a pool of prefab rows in table order. The pool is
 * refilled from the view model on every activation and every ReportsChanged event. Rows beyond the
 * current count stay in the pool, hidden and unhooked from selection, and only OnDeinitialized
 * destroys them. A selected row comes back through OnReportSelected, which either marks the report
 * read in place or hands it to the report screen.
 */
using System.Collections.Generic;
using SA.Shared.Logic.Storable.Reports;
using UnityEngine;

namespace UI.NScreens
{
    /// <summary>
    /// The list of one category's reports with day separators, one <see cref="ReportsListItem"/> per row in a table.
    /// Rows are made from the item prefab and reused when the list is rebuilt; choosing a report opens it.
    /// </summary>
    public class ReportsListView : ViewExtended<ReportsListViewModel, ReportsListParams>
    {
        [SerializeField] private ReportsListItem _itemPrefab;
        [SerializeField] private UITable _table;
        [SerializeField] private UIScrollView _scrollView;
        [SerializeField] private GameObject _emptyContent;

        /// <summary>
        /// Pool of every row created so far. After Rebuild, index i shows ItemsParams[i], and any
        /// rows past that count stay here inactive for later reuse.
        /// </summary>
        private readonly List<ReportsListItem> _items = new List<ReportsListItem>();

        protected override void OnActivated(bool instantly)
        {
            Rebuild();

            // The scroll position is restored after Rebuild, so the rows it scrolls over already
            // exist and the table has already repositioned them.
            if (ViewParams.ScrollPosition != null && _scrollView != null)
            {
                ListHelper.SetScrollPosition(_scrollView, ViewParams.ScrollPosition);
            }
        }

        protected override void OnDeactivated(bool instantly)
        {
            foreach (var item in _items)
            {
                item.ReportSelected -= OnReportSelected;
                item.Deactivate(true);
                item.gameObject.SetActive(false);
            }
        }

        protected override void OnDeinitialized()
        {
            foreach (var item in _items)
            {
                // Needed because a row Unity has already destroyed compares equal to null and must
                // not be deinitialized or destroyed twice.
                if (item != null)
                {
                    item.Deinitialize();
                    Destroy(item.gameObject);
                }
            }

            _items.Clear();
        }

        protected override void Subscribe()
        {
            ViewModel.ReportsChanged += OnReportsChanged;
        }

        protected override void Unsubscribe()
        {
            ViewModel.ReportsChanged -= OnReportsChanged;
        }

        /// <summary>
        /// firstUpdatedIndex is not used: any change rebuilds and sets up every row.
        /// </summary>
        private void OnReportsChanged(int firstUpdatedIndex)
        {
            Rebuild();
        }

        private void Rebuild()
        {
            var itemsParams = ViewModel.ItemsParams;
            var parent = _table != null ? _table.transform : transform;

            for (int i = 0; i < itemsParams.Count; i++)
            {
                // A row is only appended when i reaches the pool size, so the pool grows to the
                // largest count seen and never shrinks. Example: a pool of 3 and 5 params creates
                // new rows at i = 3 and 4.
                if (i == _items.Count)
                {
                    _items.Add(Instantiate(_itemPrefab, parent, false));
                }

                var item = _items[i];
                item.gameObject.SetActive(true);
                // Removing the handler before adding it keeps exactly one subscription per row,
                // even though reused rows pass through here on every rebuild.
                item.ReportSelected -= OnReportSelected;
                item.ReportSelected += OnReportSelected;
                item.Setup(itemsParams[i]);
            }

            // Surplus rows are unhooked and hidden so a stale row cannot raise a selection.
            // Example: a pool of 5 and 2 params hides indices 2 to 4.
            for (int i = itemsParams.Count; i < _items.Count; i++)
            {
                _items[i].ReportSelected -= OnReportSelected;
                _items[i].Deactivate(true);
                _items[i].gameObject.SetActive(false);
            }

            if (_emptyContent != null)
            {
                _emptyContent.SetActive(!ViewModel.HasReports);
            }

            if (_table != null)
            {
                _table.Reposition();
            }
        }

        /// <summary>
        /// The report screen shows battle and espionage reports (ReportHelper.GetReportViewInfo); a notice is read where
        /// the list shows it.
        /// </summary>
        private void OnReportSelected(Report report)
        {
            // A report with no view info is not opened. It is marked read and the rows are set up
            // again from the view model instead.
            if (UI.Helpers.ReportHelper.GetReportViewInfo(report) == null)
            {
                GameClient.Instance.ReportStore.MarkAsRead(report, SA.Shared.Client.ClientReportStatus.Read);
                Rebuild();
                return;
            }

            UI.Helpers.ShowUIScreen.ShowReportScreen(report, false);
        }
    }
}
