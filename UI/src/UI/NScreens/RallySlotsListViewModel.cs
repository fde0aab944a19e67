/*
 * Exposes one rally side's slots and flags to the slot list view, and forwards user actions to the
 * rally model. A slot count change on the side is relayed as SlotCountChanged so the view can
 * rebuild. Buying a slot goes through a yes/no dialog, then the model's purchase, then joining the
 * current user into the slot that comes back.
 */
using System;
using System.Collections.Generic;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Modules.World;
using GalaxyLogic = SA.Shared.Logic.Modules.World.GalaxyLogic;


namespace UI.NScreens
{
    public class RallySlotsListViewModel : ViewModelBase<RallySlotListParams>
    {
        public event Action SlotCountChanged = () => { };


        public GalaxyLogic.GalaxyPlanet Target { get { return Model.Target; } }
        public List<RallySlot> Slots { get { return ViewParams.Side.Slots; } }

        /// <summary>
        /// True only on the ally side while below the cap: 3 slots with a maximum of 5 allows
        /// buying.
        /// </summary>
        public bool CanBuySlot { get { return IsAllySide && Slots.Count < ViewParams.Side.MaxSlotsCount; } }
        public bool IsAllySide { get { return ViewParams.Side.IsAlly; } }
        /// <summary>
        /// Shown only for a rally viewed from the enemy side while that side holds exactly one
        /// slot.
        /// </summary>
        public bool ShowNoInfoItem { get { return Model.MissionType == JointMissionType.Rally && !IsAllySide && Slots.Count == 1; } }
        public bool ShowEnemyFlightProgress { get { return Model.MissionType == JointMissionType.Reinforce && !ViewParams.Side.IsAlly; } }


        private RallyModel Model { get { return ViewParams.Model; } }


        protected override void Subscribe()
        {
            base.Subscribe();

            ViewParams.Side.SlotCountChanged += OnAllySlotCountChanged;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();

            ViewParams.Side.SlotCountChanged -= OnAllySlotCountChanged;
        }

        public void BuySlot()
        {
            RallyHelper.ShowBuySlotDialog(RallyHelper.GetSlotCost(), BuySlotHandler);
        }

        public void MoveUp(RallySlot slot)
        {
            ViewParams.Model.MoveAllyUp(slot);
        }

        public void MoveDown(RallySlot slot)
        {
            ViewParams.Model.MoveAllyDown(slot);
        }

        public void KickUser(RallySlot slot)
        {
            ViewParams.Model.RemoveAlly(slot.User);
        }


        private void BuySlotHandler(QUATELOR.Deprecated.Dialogs.INUIDialogResult result)
        {
            // The dialog result must be a yes/no result, or this cast throws. Anything other than
            // Yes does nothing.
            var dialogResult = (NDialogs.DialogYesNo.YesNoDialogResult)result;
            if (dialogResult.YesClicked)
            {
                Model.BuyAllySlot(OnBuySlotCompleted);
            }
        }

        private void OnBuySlotCompleted(RallySlot newSlot)
        {
            // With a null slot, nobody is joined.
            if (newSlot != null)
            {
                RallyHelper.JoinSlot(Model, newSlot, ViewParams.CurrentUser);
            }
        }

        private void OnAllySlotCountChanged()
        {
            SlotCountChanged();
        }
    }
}
