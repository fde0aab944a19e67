/*
 * Holds PresetSlot wrappers for the user's fleet preset slots, built once at construction, and
 * buys new slots. BuySlot ignores further calls while a purchase command is pending. When the
 * purchase completes, the flag is cleared. On success, the first user slot whose Id is not yet in
 * Slots is wrapped, appended and announced through NewSlotBought.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.SharedLogic.Commands;

namespace UI.NScreens
{
    public class PresetsModel
    {
        private bool _buyInProgress;

        public PresetsModel()
        {
            Slots = GetUserPresetSlots();
        }

        public List<PresetSlot> Slots { get; private set; }

        private FleetPresetsModule Presets
        {
            get { return GameClient.Instance.User.FleetPresets; }
        }

        public uint SlotCost
        {
            get { return Presets.NewSlotPrice(); }
        }

        public void BuySlot()
        {
            // Prevents a second purchase command from being queued before the first one completes.
            if (_buyInProgress)
                return;

            _buyInProgress = true;
            GameClient.Instance.Commander.EnqueueCommand(new BuyFleetPresetSlotCmd(), SA.Shared.Client.Commands.CommandFailBehaviour.FailContinuous, OnBuySlotCompleted);
        }

        private void OnBuySlotCompleted(VoidResult result)
        {
            _buyInProgress = false;
            PresetSlot slot = null;
            if (result.Success)
            {
                foreach (var userPresetSlot in GameClient.Instance.User.FleetPresets.Slots)
                {
                    // A user slot counts as new when no wrapper in Slots has its Id. Only the
                    // first such slot is added each time.
                    var newSlot = Slots.All(s => s.Id != userPresetSlot.Id);

                    if (newSlot)
                    {
                        slot = new PresetSlot(userPresetSlot);
                        Slots.Add(slot);
                        break;
                    }
                }
            }
            // The event is not raised when the purchase fails or when no unwrapped slot Id is
            // found.
            if (slot != null)
                NewSlotBought(slot);
        }

        private List<PresetSlot> GetUserPresetSlots()
        {
            var res = new List<PresetSlot>();

            foreach (var slot in GameClient.Instance.User.FleetPresets.Slots)
            {
                res.Add(new PresetSlot(slot));
            }

            return res;
        }

       public event Action<PresetSlot> NewSlotBought = (PresetSlot s) => {};
    }
}
