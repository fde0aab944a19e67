/*
 * Receives per-user warp slot notifications: the whole slot queue as a list when it changes, and a
 * single slot for unit moves, locks and unlocks.
 */
using System.Collections.Generic;

using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.TWC;

namespace Client.Monitors
{
    public interface ITwcMonitorListener
    {
        void OnSlotQueueChanged(User user, List<WarpSlot> slotQueue);
        void OnSlotUnitsMoved(User user, WarpSlot warpSlot);
        void OnSlotLockedEvent(User user, WarpSlot warpSlot);
        void OnSlotUnlockedEvent(User user, WarpSlot warpSlot);
    }
}
