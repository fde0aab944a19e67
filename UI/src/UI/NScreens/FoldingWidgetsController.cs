/*
 * Ties a set of folding widgets to a table and its scroll view. When a widget added through
 * AddWidget begins unfolding, the first listed widget that is already unfolded is folded with the
 * same instant flag. Every height step of a subscribed widget asks the table to reposition, and
 * each table reposition refreshes the scroll view's bounds. Widgets in the serialized list get no
 * handlers from this code unless AddWidget is called for them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UI.NScreens
{
    public class FoldingWidgetsController : MonoBehaviour
    {
        [SerializeField] private UITable _table;
        [SerializeField] private UIScrollView _scrollView;
        [SerializeField] private List<FoldingWidget> _foldingWidgets;

        public void AddWidget(FoldingWidget widget)
        {
            _foldingWidgets.Add(widget);
            widget.WidgetSizeChanged += OnWidgetSizeChanged;
            widget.UnfoldStarted += OnItemUnfoldStarted;
        }

        /// <summary>
        /// Detaches both handlers from every listed widget and empties the list. The table
        /// reposition hook added in Start stays attached.
        /// </summary>
        public void Dispose()
        {
            foreach (var widget in _foldingWidgets)
            {
                widget.WidgetSizeChanged -= OnWidgetSizeChanged;
                widget.UnfoldStarted -= OnItemUnfoldStarted;
            }

            _foldingWidgets.Clear();
        }

        private void OnWidgetSizeChanged(float progress)
        {
            _table.repositionNow = true;
        }

        private void OnItemUnfoldStarted(bool instant)
        {
            // The widget that raised the event is not found here, because SetFold raises
            // UnfoldStarted before it sets its own Unfolded flag.
            var item = _foldingWidgets.FirstOrDefault(i => i.Unfolded);
            if (item != null)
            {
                item.SetFold(false, instant);
            }
        }

        private void OnTableReposition()
        {
            if (_scrollView == null)
            {
                return;
            }

            _scrollView.InvalidateBounds();
            // Pulls the content back inside the scroll view's bounds after the table layout has
            // changed.
            _scrollView.RestrictWithinBounds(false, false, true);
        }

        private void Start()
        {
            _table.onReposition += OnTableReposition;
        }
    }
}
