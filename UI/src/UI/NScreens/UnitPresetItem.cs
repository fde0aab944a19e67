/*
 * Drives one tile of the unit preset list, either a saved PresetSlot or the buy tile for a new
 * slot. Setup binds the tile to a slot and the SendFleetModel. It then redraws name, total volume
 * and empty state whenever the slot reports changed units. Clicks on the buttons wired in Start
 * become SlotClicked, SaveClicked or BuyClicked. The clear button opens a confirmation dialog
 * instead, and the slot is emptied on yes. Selection visuals also reflect whether the model's
 * units can satisfy the slot.
 */
using DialogYesNo = UI.NDialogs.DialogYesNo;
using System;
using QUATELOR.Deprecated.Dialogs;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.Helpers;
using UI.NDialogs;
using UI.NWidgets.V2;
using UnityEngine;
using Core.Utilities.Extensions;
using QUATELOR.Common;
using QUATELOR.Common.Helpers;
using System.Collections.Generic;

namespace UI.NScreens
{
    public class UnitPresetItem : MonoBehaviour
    {
        /// <summary>
        /// Each event starts with a no-op handler, so raising it needs no null check.
        /// </summary>
        public event Action<UnitPresetItem> SlotClicked = i => { };
        public event Action<PresetSlot, bool> SaveClicked = (s, b) => { };
        public event Action<PresetSlot> UnitsChanged = s => { };
        public event Action BuyClicked = () => { };

        [SerializeField]
        private UIButton _selectButton;
        [SerializeField]
        private UIButton _clearButton;
        [SerializeField]
        private UIButton _saveButton;
        [SerializeField]
        private UILabel _volumeLabel;
        [SerializeField]
        private WidgetButtonPremium _buyButton;
        [SerializeField]
        private UnitPresetItemVisualController _visualController;
        [SerializeField]
        private List<UILabel> _slotNameLabels;

        private const string ObjectNameString = "{0:000}_PresetSlot";
        /// <summary>
        /// Used only to name the buy tile's GameObject, giving "999_PresetSlot".
        /// </summary>
        private const int BuyItemId = 999;
        private const int SlotIdAsciiOffset = 64;

        /// <summary>
        /// Slot ids map to capital letters: Id 1 plus 64 is code point 65, "A"; Id 2 gives "B".
        /// </summary>
        public string SlotName => char.ConvertFromUtf32(Slot.Id + SlotIdAsciiOffset);
        public PresetSlot Slot { get; private set; }
        /// <summary>
        /// False while no slot or model is set, as for a tile set up only through SetupBuyButton.
        /// </summary>
        public bool EnoughUnits => Slot != null && _model != null && Slot.CanApply(_model.TotalUnits);

        private SendFleetModel _model;
        
        public void Setup(PresetSlot slot, SendFleetModel model)
        {
            Slot = slot;
            // Removing before adding keeps a single subscription when Setup runs again for the
            // same slot, as UnitPresetList does after a save.
            Slot.UnitsChanged -= OnUnitsChanged;
            Slot.UnitsChanged += OnUnitsChanged;

            _model = model;

            // Setup refreshes with instant true, while later unit changes in OnUnitsChanged pass
            // false.
            RefreshSlot(true);
        }

        public void SetupBuyButton(uint cost)
        {
            SetName(BuyItemId);

            _visualController.SetupBuyItem();
            _buyButton.SetCost(cost);
        }

        public void SetSelection(bool selected)
        {
            _visualController.SetSelection(selected, EnoughUnits);
        }

        private void RefreshSlot(bool instant)
        {
            SetName(Slot.Id);

            UpdateVolumeLabel();

            _slotNameLabels.ForEach(l => l.text = SlotName);

            _visualController.SetupSlotItem(Slot.Empty, instant);
            // A refresh always resets the tile to unselected; the owner has to reselect it.
            _visualController.SetSelection(false, EnoughUnits);
        }

        private void SetName(int id)
        {
            gameObject.name = string.Format(ObjectNameString, id);
        }

        private void UpdateVolumeLabel()
        {
            long totalVolume = 0;
            foreach (var unit in Slot.Units)
            {
                var unitParams = GameParams.Instance.GetUnitParams(unit.Id);
                // Volume is the per-unit Units parameter times count, summed, e.g. 3 units of 10
                // plus 2 of 25 gives 80.
                totalVolume += unitParams.Units * unit.Count;
            }

            // Formatted in reduced form and suffixed with the localized volume unit.
            string volumeString = ValueFormatHelper.ApplyFormatDouble(totalVolume, NFormatHelperEnums.ValueFormatDouble.Reduct);
            string measurementString = CommonUIHelpers.GetValueMeasurementUnit(CommonUIHelpers.ValueType.VolumeUnit);
            var fullVolumeString = volumeString + measurementString;

            _volumeLabel.text = fullVolumeString;
        }

        private void OnUnitsChanged(PresetSlot slot)
        {
            RefreshSlot(false);
            // Redraws before forwarding, so listeners see the tile already updated.
            UnitsChanged(slot);
        }

        private void OnSelectButtonClick()
        {
            SlotClicked(this);
        }

        private void OnClearButtonClick()
        {
            PresetsHelper.ShowRemoveSlotDialog(this, RemoveSlotDialogHandler);
        }

        private void OnSaveButtonClick()
        {
            SaveClicked(Slot, false);
        }

        private void OnBuyButtonClick()
        {
            BuyClicked();
        }

        private void RemoveSlotDialogHandler(INUIDialogResult dialogResult, UnitPresetItem item)
        {
            // The result is cast to the yes/no dialog result; anything but Yes leaves the slot
            // untouched.
            var yesNoResult = (DialogYesNo.YesNoDialogResult)dialogResult;
            if (yesNoResult.YesClicked)
            {
                Slot.Clear();
            }
        }

        private void Start()
        {
            // AddIfNotPresent keeps a handler from being added twice to an NGUI onClick list.
            _selectButton.onClick.AddIfNotPresent(OnSelectButtonClick);
            _clearButton.onClick.AddIfNotPresent(OnClearButtonClick);
            _saveButton.onClick.AddIfNotPresent(OnSaveButtonClick);
            _buyButton.Button.onClick.AddIfNotPresent(OnBuyButtonClick);
        }

        private void OnDestroy()
        {
            if (Slot != null)
            {
                // Detaches from the slot so it no longer calls into this destroyed tile.
                Slot.UnitsChanged -= OnUnitsChanged;
            }
        }
    }
}
