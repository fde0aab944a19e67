/*
 * Computes the figures for the warp-lost screen from the lost slot contents. For each slot, lost
 * power is the power of its units minus the power of the units moved, both with the user's current
 * bonuses; a slot at 1000 with 300 moved adds 700. Available slots counts the user's unlocked warp
 * slots, not the lost list.
 */
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.TWC;

namespace UI.NSubScreens.NTwcWarpLostSubScreen
{
    public class WarpLostScreenViewModel
    {
        private readonly List<WarpSlotContents> _slots;

        public WarpLostScreenViewModel(List<WarpSlotContents> slots)
        {
            _slots = slots;
        }

        public long GetTotalLostPower()
        {
            var user = global::GameClient.Instance.User;
            return _slots.Sum(x => Fleet.CalculateTotalPower(x.Units, user.Bonuses) - Fleet.CalculateTotalPower(x.UnitsMoved, user.Bonuses));
        }

        public int GetAvailableSlotsCount()
        {
            var user = global::GameClient.Instance.User;
            return  user.Warp.Slots.Count(x => x.State == WarpSlotState.Unlocked);
        }

        public int GetLostSlotsCount()
        {
            return _slots.Count;
        }
    }
}
