/*
 * Relays warp-slot and repair-workshop events from the user's local map warnings to public C#
 * events, and passes the four slot events on to one optional ITwcMonitorListener as well.
 * Subscribe attaches ten handlers to User.Context.LocalMapWarnings, and Unsubscribe detaches the
 * same ten, skipping the detach when that warnings object is null. Every handler except the
 * revives-applied one forwards through SafeInvoke; that one calls Invoke directly on an event that
 * starts out holding an empty delegate. The revive start and revive complete handlers drop the
 * User argument and pass on only the UnitRepair.
 */
using System;
using System.Collections.Generic;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.TWC;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Utilities;

namespace Client.Monitors
{
    /// <summary>
    /// Subscribes to local events.
    /// </summary>
    public class TwcEventsMonitor : GameEventsMonitor
    {
        public event Action<User, List<WarpSlot>> OnWarpSlotsQueueChanged;
        public event Action<User, WarpSlot> OnWarpSlotUnitsMoved;
        public event Action<User, WarpSlot> OnWarpSlotUnlocked;
        public event Action<User, WarpSlot> OnWarpSlotLocked;
        public event Action<User, List<WarpSlot>> OnWarpSlotsAmountChanged;
        public event Action<User, IList<UnitInfo>> OnRepairWorkshopUnitsAdded;
        public event Action<User, long, long> OnRepairWorkshopTotalSpaceChanged;
        public event Action<UnitRepair> OnRepairWorkshopReviveStarted;
        public event Action<UnitRepair> OnRepairWorkshopReviveCompleted;
        /// <summary>
        /// Starting with an empty lambda means the direct Invoke in RepairWorkshopRevivesApplied
        /// always has a delegate to call, because removing subscribers with -= leaves this lambda
        /// in place.
        /// </summary>
        public event Action<User, IList<UnitRepair>> OnTWCRepairWorkshopRevivesApplied = (user, list) => { };

        /// <summary>
        /// Holds a single listener: SetListener replaces any earlier one and RemoveListener clears
        /// it. The slot handlers call the listener after raising their public event.
        /// </summary>
        private ITwcMonitorListener _listener;

        public void SetListener(ITwcMonitorListener listener)
        {
            _listener = listener;
        }

        public void RemoveListener()
        {
            _listener = null;
        }

        /// <summary>
        /// Reads the warp module from User on each access rather than keeping a copy.
        /// </summary>
        protected WarpModule Twc { get { return User.Warp; } }

        protected override void Subscribe()
        {
            base.Subscribe();
            // Every += dereferences User.Context.LocalMapWarnings, so a user with a non-null
            // warnings object must be present when subscribing.
            User.Context.LocalMapWarnings.TWCSlotQueueChangeEvent += OnSlotQueueChanged;
            User.Context.LocalMapWarnings.TWCSlotUnitsMovedEvent += OnSlotUnitsMoved;
            User.Context.LocalMapWarnings.TWCSlotUnlockedEvent += OnSlotUnlockedEvent;
            User.Context.LocalMapWarnings.TWCSlotLockedEvent += OnSlotLockedEvent;
            User.Context.LocalMapWarnings.TWCSlotsAmountChangedEvent += WarpSlotsAmountChanged;
            User.Context.LocalMapWarnings.TWCRepairWorkshopUnitsAddedEvent += RepairWorkshopUnitsAdded;
            User.Context.LocalMapWarnings.TWCRepairWorkshopTotalSpaceChangedEvent += RepairWorkshopTotalSpaceChanged;
            User.Context.LocalMapWarnings.TWCRepairWorkshopReviveCompleteEvent += RepairWorkshopReviveCompleted;
            User.Context.LocalMapWarnings.TWCRepairWorkshopReviveStartEvent += RepairWorkshopReviveStarted;
            User.Context.LocalMapWarnings.TWCRepairWorkshopRevivesAppliedEvent += RepairWorkshopRevivesApplied;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            // Only LocalMapWarnings is checked for null; User and User.Context are still
            // dereferenced to reach it.
            if (User.Context.LocalMapWarnings != null)
            {
                User.Context.LocalMapWarnings.TWCSlotQueueChangeEvent -= OnSlotQueueChanged;
                User.Context.LocalMapWarnings.TWCSlotUnitsMovedEvent -= OnSlotUnitsMoved;
                User.Context.LocalMapWarnings.TWCSlotUnlockedEvent -= OnSlotUnlockedEvent;
                User.Context.LocalMapWarnings.TWCSlotLockedEvent -= OnSlotLockedEvent;
                User.Context.LocalMapWarnings.TWCSlotsAmountChangedEvent -= WarpSlotsAmountChanged;
                User.Context.LocalMapWarnings.TWCRepairWorkshopUnitsAddedEvent -= RepairWorkshopUnitsAdded;
                User.Context.LocalMapWarnings.TWCRepairWorkshopTotalSpaceChangedEvent -= RepairWorkshopTotalSpaceChanged;
                User.Context.LocalMapWarnings.TWCRepairWorkshopReviveCompleteEvent -= RepairWorkshopReviveCompleted;
                User.Context.LocalMapWarnings.TWCRepairWorkshopReviveStartEvent -= RepairWorkshopReviveStarted;
                User.Context.LocalMapWarnings.TWCRepairWorkshopRevivesAppliedEvent -= RepairWorkshopRevivesApplied;
            }
        }

        private void RepairWorkshopReviveStarted(User user, UnitRepair unitRepair)
        {
            // Subscribers receive only the repair record, without the user that raised the event.
            OnRepairWorkshopReviveStarted.SafeInvoke(unitRepair);
        }
        
        private void RepairWorkshopReviveCompleted(User user, UnitRepair unitRepair)
        {
            OnRepairWorkshopReviveCompleted.SafeInvoke(unitRepair);
        }
        
        private void RepairWorkshopRevivesApplied(User user, IList<UnitRepair> repairs)
        {
            // Invoke works here without a null guard only because of the empty-lambda initialiser
            // on the event.
            OnTWCRepairWorkshopRevivesApplied.Invoke(user, repairs);
        }

        private void RepairWorkshopUnitsAdded(User user, IList<UnitInfo> units)
        {            
            OnRepairWorkshopUnitsAdded.SafeInvoke(user, units);
        }

        /// <summary>
        /// The public event fires first, then the listener; an override that does not call base
        /// suppresses both.
        /// </summary>
        protected virtual void OnSlotQueueChanged(User user, List<WarpSlot> slotQueue)
        {
            OnWarpSlotsQueueChanged.SafeInvoke(user, slotQueue);
            // The listener is null before SetListener and after RemoveListener, and in that case
            // only the event fires.
            if (_listener != null)
            {
                _listener.OnSlotQueueChanged(user, slotQueue);
            }
        }

        protected virtual void OnSlotUnitsMoved(User user, WarpSlot warpSlot)
        {
            OnWarpSlotUnitsMoved.SafeInvoke(user, warpSlot);
            if (_listener != null)
            {
                _listener.OnSlotUnitsMoved(user, warpSlot);
            }
        }

        protected virtual void OnSlotUnlockedEvent(User user, WarpSlot warpSlot)
        {
            OnWarpSlotUnlocked.SafeInvoke(user, warpSlot);
            if (_listener != null)
            {
                _listener.OnSlotUnlockedEvent(user, warpSlot);
            }
        }

        protected virtual void OnSlotLockedEvent(User user, WarpSlot warpSlot)
        {
            OnWarpSlotLocked.SafeInvoke(user, warpSlot);
            if (_listener != null)
            {
                _listener.OnSlotLockedEvent(user, warpSlot);
            }
        }

        /// <summary>
        /// Both totals are passed on unchanged so that subscribers can work out the difference, for
        /// example 100 to 150 gives +50. This handler is not virtual and does not notify the
        /// listener.
        /// </summary>
        protected void RepairWorkshopTotalSpaceChanged(User user, long previousTotalSpace, long totalSpace)
        {
            OnRepairWorkshopTotalSpaceChanged.SafeInvoke(user, previousTotalSpace, totalSpace);
        }

        /// <summary>
        /// A change in the number of slots reaches only the public event; the listener is not told.
        /// </summary>
        protected void WarpSlotsAmountChanged(User user, List<WarpSlot> warpSlots)
        {
            OnWarpSlotsAmountChanged.SafeInvoke(user, warpSlots);
        }
    }
}
