/*
 * Shows the event rules as table rows taken from a widget pool. The pool is created at
 * initialization and torn down at deinitialization. Each activation first releases the previous
 * rows, then builds one row per view model data item, and finally refreshes the table and scroll
 * view so layout and scroll bounds match the new rows.
 */
using QUATELOR;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.Deprecated;
using QUATELOR.Common.Pools;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Tables;
using System.Collections.Generic;
using UnityEngine;

namespace UI.NSubScreens.EventRulesSubScreen
{
    public class EventRulesSubScreenView : ScreenViewBase<EventRulesSubScreenViewModel, EventRulesSubScreenViewParams>
    {
        [SerializeField]
        private NScrollView _scrollView;
        [SerializeField]
        private NTableWrapper _tableWrapper;

        [SerializeField]
        private Transform _poolParent;
        [SerializeField]
        private EventRulesListItem _itemPrefab;

        private List<EventRulesListItem> _usedItems = new List<EventRulesListItem>();
        private WidgetPool<EventRulesListItem> _itemsPool = new WidgetPool<EventRulesListItem>();

        protected override void OnInitialized()
        {
            _itemsPool.Initialize(_itemPrefab, _poolParent, false);
        }

        protected override void OnActivated(bool instantly)
        {
            ReleaseUsedItems();

            foreach (var data in ViewModel.ItemsData)
            {
                var item = _itemsPool.GetWidget(_tableWrapper.ContainerTransform);

                // A missing widget skips that rule's row; the remaining rules still appear.
                if (item == null)
                {
                    continue;
                }

                item.Setup(data);
                // Stretches each row horizontally to the table wrapper with zero margins.
                NAnchorsSeterUtil.SetAnchorsLeftRight(item.Widget, _tableWrapper.transform, 0, 0);

                _usedItems.Add(item);
            }

            // Called after all rows are added, so layout runs once for the whole list.
            _tableWrapper.RefreshWithTable();
            _scrollView.OnContentRefreshed();
        }

        protected override void OnDeinitialized()
        {
            _itemsPool.Deinitialize();
        }

        private void ReleaseUsedItems()
        {
            _itemsPool.ReleaseWidgets(ref _usedItems);
        }
    }
}
