/*
 * Presents one RallySlot to RallySlotItem as flags and values, recomputed on every read from the
 * slot, its side and the rally model. While active, it listens to the slot's SlotUpdated event and
 * re-raises it as ItemUpdated. It also holds the RallyContextMenuHandler that the view's menu
 * buttons reach through it. Values that need a user fall back to zero, null or Prepare when the
 * slot is empty.
 */
using System;
using System.Collections.Generic;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Storable.UserLogic;
using UI.Helpers;
using UnityEngine;
using Client.Helpers;

namespace UI.NScreens
{
    public class RallySlotItemViewModel : ViewModelBase<RallySlotItemParams>
    {
        private const string AttackerNameFormat = "{entityName}";
        private const string DefenderNameFormat = "{corpTag} {entityName}";
        /// <summary>
        /// Unit count above which the more-units mark appears: 5 units show it, 4 do not.
        /// </summary>
        private const int UnitsTableRowLength = 4;

        private RallyContextMenuHandler _contextMenuHandler;

        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public event Action ItemUpdated = () => { };

        public float FlightTime => HasUser ? User.FlightTime : 0;
        public long FleetPower => HasUser ? User.Power : 0;

        public bool IsAlly => ViewParams.Slot.Side.IsAlly;
        public bool IsCommander => HasUser && User == ViewParams.Slot.Side.Commander;
        public bool IsCurrentUser => User == ViewParams.CurrentUser;
        public bool IsReinforce => ViewParams.Model.MissionType == JointMissionType.Reinforce;
        /// <summary>
        /// Ally slots show the bare entity name; other slots add the corp tag in front.
        /// </summary>
        public string NameFormat => IsAlly ? AttackerNameFormat : DefenderNameFormat;
        public bool HasFleet => HasUser && User.HasFleet;
        public bool ShowMoreUnitsMark => HasFleet && Fleet.Count > UnitsTableRowLength;

        public List<UnitInfo> Fleet => HasUser ? ViewParams.Slot.User.Fleet : null;

        public int FleetCount => Fleet?.Count ?? 0;

        public uint BuySlotCost => RallyHelper.GetSlotCost();

        public bool HasUser => User != null;

        /// <summary>
        /// A lone user is never flagged slow; with two or more users, only the side's slowest ally
        /// is.
        /// </summary>
        public bool IsSlowSpeed => IsAlly && User == ViewParams.Slot.Side.SlowestUser &&
                                   ViewParams.Slot.Side.UserCount > 1;

        /// <summary>
        /// Empty slots report Prepare so that the fleet state map still has an entry.
        /// </summary>
        public RallyUserState UserState => HasUser ? User.State : RallyUserState.Prepare;

        /// <summary>
        /// The current user wins over side, so your own slot shows as CurrentUser whichever side it
        /// is on.
        /// </summary>
        public RallySlotOwner OwnerState => IsCurrentUser ? RallySlotOwner.CurrentUser :
            ViewParams.Slot.Side.IsAlly ? RallySlotOwner.Ally : RallySlotOwner.Enemy;

        private RallyUser User => ViewParams.Slot.User;

        public void JoinSlot()
        {
            RallyHelper.JoinSlot(ViewParams.Model, ViewParams.Slot, ViewParams.CurrentUser);
        }

        public void ShowSlotContextMenu(Vector3 target)
        {
            // The handler is null outside activation, so clicks on an inactive item do nothing.
            _contextMenuHandler?.ShowSlotMenu(target);
        }

        public void ShowUserContextMenu(Vector3 target)
        {
            _contextMenuHandler?.ShowUserMenu(target);
        }

        public List<UnitInfo> GetSortedFleet()
        {
            return UnitsHelper.SortUnitsBySize(Fleet);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            ViewParams.Slot.SlotUpdated += OnSlotUpdated;
            // A new handler on each activation binds it to this activation's slot, model and user.
            _contextMenuHandler = new RallyContextMenuHandler(ViewParams.Slot, ViewParams.Model, ViewParams.CurrentUser);
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            // Unsubscribes from the same slot as activation did, because RallySlotItem.Setup
            // replaces parameters only between a deactivation and the next activation.
            ViewParams.Slot.SlotUpdated -= OnSlotUpdated;
            _contextMenuHandler = null;
        }

        private void OnSlotUpdated(RallySlot slot)
        {
            ItemUpdated();
        }
    }
}
