/*
 * Shows one side's rally slots as a scrolling table of instantiated slot items, plus three
 * optional fixed items: buy slot, no info and enemy flight progress. Activation builds the list, a
 * slot count change from the view model rebuilds it from scratch, and deactivation tears it down;
 * Dispose is shared by all three paths. Each created item is wired to the lists controller for
 * drag handling and registered with the folding widgets controller. _slotItems tracks the items so
 * teardown can find them.
 */
using System;
using System.Collections.Generic;
using Core.Utilities.Extensions;
using QUATELOR.Common.BaseMVVM;
using UnityEngine;


namespace UI.NScreens
{
    public class RallySlotsList : ViewBase<RallySlotsListViewModel, RallySlotListParams>
    {
        [SerializeField]
        private UITable _slotsTable;
        [SerializeField]
        private ScrollViewHelper _listHelper;
        [SerializeField]
        private QUATELOR.Widgets.NScrollView _scrollView;
        [SerializeField]
        private MultiDragScrollView _dragger;
        [SerializeField]
        private RallySlotItem _buyItem;
        [SerializeField]
        private UIButton _buySlotButton;
        [SerializeField]
        private GameObject _noInfoItem;
        [SerializeField]
        private GameObject _enemyFlightProgress;

        [SerializeField]
        private GameObject _slotItemPrefab;
        [SerializeField]
        private RallySlotListsController _listsController;
        [SerializeField]
        private FoldingWidgetsController _visualController;

        /// <summary>
        /// Added to the slot index in item names. Slot 2 becomes "012_" followed by the prefab
        /// name, so the zero-padded three-digit names stay in slot order when compared as strings.
        /// </summary>
        private const int ItemIndexOffset = 10;
        private List<RallySlotItem> _slotItems = new List<RallySlotItem>();


        protected override void OnActivated(bool instantly)
        {
            base.OnActivated(instantly);

            SetupList();
        }

        protected override void OnDeactivated(bool instantly)
        {
            base.OnDeactivated(instantly);

            Dispose();
        }

        protected override void Subscribe()
        {
            base.Subscribe();

            ViewModel.SlotCountChanged += SetupList;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();

            ViewModel.SlotCountChanged -= SetupList;
        }


        /// <summary>
        /// Always disposes first, so a repeated call never leaves items from the previous build.
        /// The scroll helper setup runs last, after all items exist.
        /// </summary>
        private void SetupList()
        {
            Dispose();
            foreach (var slot in ViewModel.Slots)
            {
                var slotItem = CreateSlotItem(slot.Index);
                slotItem.Setup(ViewParams.Model, slot, ViewParams.CurrentUser);
            }

            SetupCustomItems();

            _listHelper.Setup(true);
        }

        private void SetupCustomItems()
        {
            if (_buyItem != null)
            {
                ListHelper.AnchorItemToList(_buyItem.gameObject, _scrollView);
                _buyItem.gameObject.SetActive(ViewModel.CanBuySlot);
                // Its index equals the slot count, which places it right after the last slot:
                // after slots 0 to 3 it gets 4.
                _buyItem.SetIndex(ViewModel.Slots.Count);
                // SetupCustomItems runs on every rebuild, so the click handler is added only when
                // not already present, to avoid buying twice per click.
                _buySlotButton.onClick.AddIfNotPresent(OnBuyButtonClick);

                var controller = _buyItem.GetComponent<MultiDragController>();
                controller.Setup(_listsController, _scrollView);
            }

            if (_noInfoItem != null)
            {
                ListHelper.AnchorItemToList(_noInfoItem.gameObject, _scrollView);
                _noInfoItem.SetActive(ViewModel.ShowNoInfoItem);
            }

            if (_enemyFlightProgress != null)
            {
                ListHelper.AnchorItemToList(_enemyFlightProgress.gameObject, _scrollView);
                _enemyFlightProgress.SetActive(ViewModel.ShowEnemyFlightProgress);
            }
        }

        private RallySlotItem CreateSlotItem(int index)
        {
            var item = Instantiate(_slotItemPrefab, _slotsTable.transform);
            item.name = string.Format("{0:D3}_{1}", index + ItemIndexOffset, _slotItemPrefab.name);
            ListHelper.AnchorItemToList(item, _scrollView);

            var slotItem = item.GetComponent<RallySlotItem>();
            var controller = item.GetComponent<MultiDragController>();
            controller.Setup(_listsController, _scrollView);

            var foldingWidget = item.GetComponent<FoldingWidget>();
            _visualController.AddWidget(foldingWidget);

            _slotItems.Add(slotItem);

            return slotItem;
        }

        private void OnBuyButtonClick()
        {
            ViewModel.BuySlot();
        }

        /// <summary>
        /// Also runs before each rebuild. Items are moved under this view before Destroy because
        /// Unity destroys objects only at the end of the frame; detaching first keeps them out of
        /// the table during any relayout in the same frame.
        /// </summary>
        private void Dispose()
        {
            _visualController.Dispose();
            foreach (var item in _slotItems)
            {
                item.Deactivate(false);
                item.Deinitialize();
                item.transform.parent = transform;
                Destroy(item.gameObject);
            }
            _slotItems.Clear();
        }

        private void Start()
        {
            _listsController.SetupDragger(_dragger, _scrollView);
        }
    }
}
