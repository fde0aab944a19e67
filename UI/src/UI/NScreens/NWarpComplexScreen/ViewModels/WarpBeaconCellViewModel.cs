/*
 * Backs one warp beacon cell for a whole slot, reading type, state and contents straight from the
 * WarpSlot in its view params. While subscribed, it registers itself with the model as listener.
 * Its callbacks turn slot moves, locks and unlocks into OnChanged, and turn queue changes into
 * OnQueueChanged.
 */
using System.Collections.Generic;
using QUATELOR;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.TWC;
using SA.Shared.Logic.Utilities;
using Client.Monitors;

namespace UI.NScreens.NWarpComplexScreen.ViewModels
{
	public class WarpBeaconCellViewModel : ViewModelBase<WarpBeaconCellViewParams, TwcEventsMonitor>, ITwcMonitorListener
	{
		public event System.Action OnChanged;
		public event System.Action OnQueueChanged;

		public bool NonEmpty => ViewParams.WarpSlot.Contents.IsFilled;
		public bool IsPremium => ViewParams.WarpSlot.Type == WarpSlotType.Premium;
		public bool IsUnlocked => ViewParams.WarpSlot.State == WarpSlotState.Unlocked;
		public WarpSlotContents Contents => ViewParams.WarpSlot.Contents;
		public int Index { get; private set; }

		public WarpBeaconCellViewModel()
		{
		}

		public WarpBeaconCellViewModel(int index)
		{
		}

		public void OnSlotUnitsMoved(User user, WarpSlot warpSlot)
		{
			OnChanged.SafeInvoke();
		}

		public void OnSlotUnlockedEvent(User user, WarpSlot warpSlot)
		{
			OnChanged.SafeInvoke();
		}

		public void OnSlotLockedEvent(User user, WarpSlot warpSlot)
		{
			OnChanged.SafeInvoke();
		}

		public void OnSlotQueueChanged(User user, List<WarpSlot> slotQueue)
		{
			OnQueueChanged.SafeInvoke();
		}

		protected override void OnSetup()
		{
			// Index is the slot's position in the user's slot list, computed at setup.
			Index = Model.User.Warp.Slots.IndexOf(ViewParams.WarpSlot);
			OnChanged.SafeInvoke();
		}

		protected override void Subscribe()
		{
			base.Subscribe();
			// The base subscription runs first and then the model gets this instance as listener;
			// Unsubscribe removes it in the same order.
			Model.SetListener(this);
		}

		protected override void Unsubscribe()
		{
			base.Unsubscribe();
			Model.RemoveListener();
		}
	}
}
