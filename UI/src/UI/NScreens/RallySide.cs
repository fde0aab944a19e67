/*
 * Models one side of a rally: a commander and an ordered list of slots, each of which holds at
 * most one user. The side subscribes to every slot it creates. Each slot event recomputes the
 * occupied count, the total power and the slowest user, then raises SlotsUpdated. Adding or
 * removing slots raises SlotCountChanged. Moving relocates a user to another slot, or swaps the
 * users of two occupied slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using UI.NScreens.NFleetSendScreen;
using UnityEngine;

namespace UI.NScreens
{
    public class RallySide
    {
        public event Action SlotsUpdated = () => { };
        public event Action SlotCountChanged = () => { };

        public RallySide(bool isAlly, [NotNull] RallyUser commander)
        {
            IsAlly = isAlly;
            Commander = commander;

            Slots = new List<RallySlot>();
        }

        public bool IsAlly { get; private set; }
        public int UserCount { get; private set; }
        /// <summary>
        /// These counts are fixed values and are not checked by AddSlot.
        /// </summary>
        public int BaseSlotsCount { get { return 7; } }
        public int MaxSlotsCount { get { return 10; } }
        public long TotalPower { get; private set; }
        public RallyUser Commander { get; private set; }
        public RallyUser SlowestUser { get; private set; }
        public List<RallySlot> Slots { get; private set; }

        public RallySlot AddSlot()
        {
            // A new slot's index is the slot count before adding, so the first slot gets 0.
            var index = Slots.Count;
            var slot = new RallySlot(index, this);
            slot.SlotUpdated += OnSlotUpdated;
            Slots.Add(slot);

            SlotCountChanged();

            return slot;
        }

        public void RemoveSlot(RallySlot slot)
        {
            // Only a slot actually found in the list is cleared and unhooked. Its Clear still
            // raises SlotUpdated while the side listens, and because the slot is already gone from
            // Slots, the recount leaves it out. SlotCountChanged fires whether or not the slot was
            // found.
            bool successfuleted = Slots.Remove(slot);
            if (successfuleted)
            {
                slot.Clear();
                slot.SlotUpdated -= OnSlotUpdated;
            }

            SlotCountChanged();
        }

        public void RemoveUser(RallyUser user)
        {
            // Clears the slot holding the user if there is one. The user is reset whether or not a
            // slot was found.
            var slot = Slots.FirstOrDefault(s => s.User == user);
            if (slot != null && slot.User == user)
            {
                slot.Clear();
            }

            user.Reset();
        }

        public bool CanMoveSlot(RallySlot @from, RallySlot to)
        {
            // Only an occupied source can move. The target may be empty or occupied.
            return from.User != null;
        }

        public void MoveSlot(RallySlot @from, RallySlot to)
        {
            if (!CanMoveSlot(@from, to))
            {
                return;
            }

            RallyUser fromUser = @from.User;
            RallyUser toUser = to.User;

            // Both slots are cleared first because SetUser refuses an occupied slot. The target's
            // user then goes into the source, which completes a swap. This path raises four slot
            // events, and the empty-target path raises two.
            if (toUser != null)
            {
                to.Clear();
                @from.Clear();
                @from.SetUser(toUser);
            }
            else
            {
                @from.Clear();
            }

            to.SetUser(fromUser);
        }

        private void OnSlotUpdated(RallySlot slot)
        {
            // The count and power are recomputed from all slots on every slot event, not adjusted
            // step by step.
            UserCount = Slots.Count(s => s.User != null);
            TotalPower = Slots.Where(s => s.User != null).Sum(s => s.User.Power);

            if (IsAlly)
            {
                // Allies pick the first user after ordering by descending FlightTime; enemies
                // simply take the first occupied slot.
                SlowestUser = Slots.Where(s => s.User != null).OrderByDescending(s => s.User.FlightTime).Select(s => s.User).FirstOrDefault();
            }
            else
            {
                SlowestUser = Slots.Where(s => s.User != null).Select(s => s.User).FirstOrDefault();
            }

            SlotsUpdated();
        }
    }
}
