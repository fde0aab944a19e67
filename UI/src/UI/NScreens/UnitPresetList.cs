/*
 * Shows the player's preset slots for sending a fleet, with a buy tile created first. Setup
 * initializes the view once, then deactivates and reactivates it with the given SendFleetModel.
 * Each activation rebuilds every tile from ViewModel.Slots. Tiles report clicks, saves and unit
 * changes back here. Clicking a non-empty slot raises SlotClicked, and saving stores the model's
 * selected units in a slot and highlights its tile. Buying a slot adds a tile and saves the
 * current selection into it. _selectedItem tracks the tile behind SelectedSlot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Storable.UserLogic;
using UI.Helpers;
using UnityEngine;
using QUATELOR.Common.BaseMVVM;
using UI.NScreens.ShipyardScreen.States;
using QUATELOR.Deprecated.Dialogs;
using UI.NDialogs;

namespace UI.NScreens
{
    public class UnitPresetList : ViewBase<UnitPresetListViewModel, ViewParams<SendFleetModel>>
    {
        public event Action<PresetSlot> SlotClicked = slot => { };
        public event Action PresetSaved = () => { };
        public event Action SelectedPresetRemoved = () => { };

        [SerializeField]
        private UITable _itemsTable;
        [SerializeField]
        private ScrollViewHelper _listHelper;
        [SerializeField]
        private GameObject _itemPrefab;

        private List<UnitPresetItem> _presetItems = new List<UnitPresetItem>();
        private UnitPresetItem _selectedItem;
        private UnitPresetItem _buySlotItem;

        /// <summary>
        /// Null when no tile is selected.
        /// </summary>
        public PresetSlot SelectedSlot => _selectedItem != null ? _selectedItem.Slot : null;

        public void Setup(SendFleetModel model)
        {
            if (!IsInitialized)
            {
                Initialize();
            }

            // Deactivating first makes Activate run again with the new model, so tiles are rebuilt
            // on each Setup.
            if (IsActive)
            {
                Deactivate(false);
            }

            Activate(new ViewParams<SendFleetModel>(model), false);
        }

        public void SelectPreset(PresetSlot slot)
        {
            DeselectAll();

            // Tiles are matched by slot reference; an unknown slot leaves nothing selected.
            _selectedItem = _presetItems.FirstOrDefault(i => i.Slot == slot);
            if (_selectedItem != null)
            {
                _selectedItem.SetSelection(true);
            }
        }

        public void DeselectAll()
        {
            foreach (var item in _presetItems)
            {
                item.SetSelection(false);
            }
            _selectedItem = null;
        }

        protected override void OnActivated(bool instantly)
        {
            base.OnActivated(instantly);
            // Rebuilds all tiles from the view model's slots, with reposition true for the scroll
            // helper.
            CreateItems(ViewModel.Slots, true);
        }

        protected override void Subscribe()
        {
            base.Subscribe();

            ViewModel.BuySlotCompleted += OnBuySlotCompleted;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();

            ViewModel.BuySlotCompleted -= OnBuySlotCompleted;
        }

        private void CreateItems(List<PresetSlot> userSlots, bool reposition)
        {
            ClearItems();

            // The buy tile is added first, so it precedes all slot tiles in _presetItems.
            _buySlotItem = CreateItem();
            _buySlotItem.BuyClicked += OnBuyButtonClicked;
            _presetItems.Add(_buySlotItem);
            UpdateBuyItem();

            foreach (var slot in userSlots)
            {
                AddSlotItem(slot);
            }

            _listHelper.Setup(reposition);
        }

        private UnitPresetItem CreateItem()
        {
            var go = Instantiate(_itemPrefab, _itemsTable.transform);
            var item = go.GetComponent<UnitPresetItem>();
            item.SlotClicked += OnItemSelected;
            item.SaveClicked += SaveCurrentSelection;
            item.UnitsChanged += OnSlotUnitsChanged;
            return item;
        }

        private void ClearItems()
        {
            foreach (var item in _presetItems)
            {
                item.SlotClicked -= OnItemSelected;
                item.SaveClicked -= SaveCurrentSelection;
                item.UnitsChanged -= OnSlotUnitsChanged;
                // Handlers are detached before destruction so destroyed tiles stop calling into
                // this list.
                Destroy(item.gameObject);
            }
            _presetItems.Clear();
        }

        private void OnSlotUnitsChanged(PresetSlot slot)
        {
            // Any unit change reported for the selected slot raises SelectedPresetRemoved.
            if (slot == SelectedSlot)
            {
                SelectedPresetRemoved();
            }
        }

        private void AddSlotItem(PresetSlot slot)
        {
            var item = CreateItem();
            item.Setup(slot, ViewParams.Value);

            _presetItems.Add(item);
        }

        private void SaveCurrentSelection(PresetSlot slot, bool justBought = false)
        {
            List<UnitInfo> units = ViewParams.Value.SelectedUnits;

            // Nothing is saved when no selected unit has a positive count; the warning dialog
            // appears only for a manual save, not right after buying a slot.
            if (!units.Any(u => u.Count > 0))
            {
                if (!justBought)
                {
                    PresetsHelper.ShowNoUnitsSelectedDialog();
                }
                return;
            }

            // One-shot subscription: OnSlotSaved removes it once the slot reports the save.
            slot.SlotSaved += OnSlotSaved;
            slot.Save(units);
        }

        private void OnSlotSaved(PresetSlot slot)
        {
            slot.SlotSaved -= OnSlotSaved;

            // If no tile holds the slot any more, the save is ignored and PresetSaved is not
            // raised.
            var item = _presetItems.FirstOrDefault(i => i.Slot == slot);
            if (item == null)
            {
                return;
            }

            PresetSaved();

            // Setup again refreshes the tile with the saved units, since its refresh resets
            // selection, and the tile is then highlighted.
            item.Setup(slot, ViewParams.Value);
            item.SetSelection(true);
        }

        private void OnBuyButtonClicked()
        {
            ViewModel.BuySlot();
        }

        private void OnItemSelected(UnitPresetItem selectedItem)
        {
            // Clicks on empty slots are ignored.
            if (selectedItem.Slot.Empty)
            {
                return;
            }

            SlotClicked(selectedItem.Slot);
        }

        private void UpdateBuyItem()
        {
            _buySlotItem.SetupBuyButton(ViewModel.SlotCost);
        }

        private void OnBuySlotCompleted(PresetSlot newSlot)
        {
            // The new slot gets a tile, receives the current selection if any units are chosen,
            // and the buy tile then shows the updated cost.
            AddSlotItem(newSlot);

            SaveCurrentSelection(newSlot, true);
            UpdateBuyItem();

            // Refreshes the scroll helper with reposition false, unlike the full rebuild on
            // activation.
            _listHelper.Setup(false);
        }
    }
}
