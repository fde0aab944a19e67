/*
 * Backs the fleet-sending preset slot list: it exposes slots and slot cost from a PresetsModel
 * created on each activation. Buying asks for confirmation in a yes/no dialog and re-raises the
 * bought slot through BuySlotCompleted.
 */
using System;
using System.Collections.Generic;
using SA.Shared.Logic.Parameters;
using UI.NDialogs;
using UI.NDialogs.DialogYesNo;
using QUATELOR.Common;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Deprecated.Dialogs;
using UI.NScreens.ShipyardScreen.States;
using UnityEngine;

namespace UI.NScreens
{
    public class UnitPresetListViewModel : ViewModelBase<ViewParams<SendFleetModel>>
    {
        /// <summary>
        /// The empty default delegate lets OnNewSlotBought invoke it without a null check.
        /// </summary>
        public event Action<PresetSlot> BuySlotCompleted = delegate(PresetSlot slot) {  };

        private PresetsModel _presetsModel;

        public UnitPresetListViewModel()
        {
        }

        /// <summary>
        /// Both properties read _presetsModel, which exists only after the first OnActivated.
        /// </summary>
        public List<PresetSlot> Slots { get { return _presetsModel.Slots; } }
        public uint SlotCost { get { return _presetsModel.SlotCost; } }

        public void BuySlot()
        {
            PresetsHelper.ShowBuySlotDialog(SlotCost, BuySlotDialogHandler);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // A new model on each activation; OnDeactivated unsubscribes, so a replaced model no
            // longer forwards purchases.
            _presetsModel = new PresetsModel();
            _presetsModel.NewSlotBought += OnNewSlotBought;
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            _presetsModel.NewSlotBought -= OnNewSlotBought;
        }

        private void OnNewSlotBought(PresetSlot newSlot)
        {
            BuySlotCompleted(newSlot);
        }

        private void BuySlotDialogHandler(INUIDialogResult dialogResult)
        {
            // Hard cast: a result of any other type throws here. Only Yes buys; any other answer
            // leaves the slots unchanged.
            var result = (YesNoDialogResult)dialogResult;
            if (result.YesClicked)
            {
                _presetsModel.BuySlot();
            }
        }
    }
}
