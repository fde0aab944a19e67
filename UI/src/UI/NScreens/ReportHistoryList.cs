/*
 * Scrollable list of past reports, fed by ReportHistoryListViewModel through a wrap content that
 * reuses item objects. On activation the top padding is set to the report's height and the item
 * count comes from the view model. When the wrap content initializes a row, that row's object is
 * filled with the matching item params and its selection is forwarded through this list's
 * ReportSelected event. Deactivation detaches every item's handler and deactivates the items.
 */
using System;
using QUATELOR.Common;
using QUATELOR.Common.Helpers.NConstants;
using QUATELOR.Widgets;
using UnityEngine;

namespace UI.NScreens {
    public class ReportHistoryList : ViewExtended<ReportHistoryListViewModel, ReportHistoryListParams> {
        public event Action<SA.Shared.Logic.Storable.Reports.Report> ReportSelected = _ => { };

        [SerializeField]
        private NScrollView _scrollView;
        [SerializeField]
        private QUATELOR.Widgets.WrapContent.NWrapContent _wrapContent;

        /// <summary>
        /// Size of one row including paddings, rounded to whole units.
        /// </summary>
        public int ItemSize => Mathf.RoundToInt(_wrapContent.ItemWithPaddingsSize);

        public void Clear() {
            // A MaxIndex of -1 means no rows, so the scroll view is refreshed with empty content.
            _wrapContent.MaxIndex = -1;
            _scrollView.OnContentRefreshed();
        }

        public int GetContentHeight() {
            var bounds = QUATELORMathHelper.CalculateRelativeWidgetBounds(transform, _wrapContent.transform);
            // Padding is subtracted so only the rows count toward the height, and the result is
            // kept at 0 or above.
            var height = Mathf.RoundToInt(bounds.size.y) - Mathf.RoundToInt(_wrapContent.PaddingTopOrLeft);
            height = Mathf.Max(0, height);

            return height;
        }

        protected override void OnInitialized() {
            base.OnInitialized();

            // Must be set before Init so the wrap content is created with this setting.
            _wrapContent.DontWrapOffscreen = true;
            _wrapContent.Init();
        }

        protected override void OnActivated(bool instantly) {
            base.OnActivated(instantly);

            // The padding leaves room above the rows for the report itself.
            _wrapContent.PaddingTopOrLeft = ViewParams.ReportHeight;
            _wrapContent.MaxIndex = ViewModel.MaxContentIndex;
            
            _scrollView.OnContentRefreshed();
        }

        protected override void OnDeactivated(bool instantly) {
            base.OnDeactivated(instantly);
            
            // Handlers are removed here because rows are reused and OnItemInitialize subscribes
            // again when a row is reinitialized.
            var items = _wrapContent.GetItems<ReportHistoryItem>();
            foreach (var item in items) {
                item.ReportSelected -= OnReportSelected;
                item.Deactivate();
            }
        }

        protected override void Subscribe() {
            base.Subscribe();

            _wrapContent.onInitializeItem += OnItemInitialize;
        }

        protected override void Unsubscribe() {
            base.Unsubscribe();

            _wrapContent.onInitializeItem -= OnItemInitialize;
        }

        private void OnItemInitialize(GameObject go, int wrapIndex, int realIndex) {
            // Indices outside the item params are ignored, so empty or short lists never index out
            // of range.
            if (realIndex < 0 || realIndex > ViewModel.MaxContentIndex) return;

            var itemParams = ViewModel.ItemsParams[realIndex];

            var item = go.GetComponent<ReportHistoryItem>();
            item.Setup(itemParams);
            // Wrap content reinitializes the same objects for new indices, so the old handler is
            // removed first.
            item.ReportSelected -= OnReportSelected;
            item.ReportSelected += OnReportSelected;
        }

        private void OnReportSelected(SA.Shared.Logic.Storable.Reports.Report report) {
            ReportSelected(report);
        }
    }
}
