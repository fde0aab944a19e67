/*
 * Wraps a warp beacon cell view model for the partial warp screen and forwards its events while
 * active. Activate and Deactivate add and remove the same five handlers and must be called in
 * pairs.
 */
using System;
using UI.NScreens.NWarpComplexScreen.ViewModels;
using Client;
using Client.Monitors;
using QUATELOR;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Utilities;
using UI.NScreens.NWarpComplexScreen;

namespace UI.NSubScreens.NWarpPartialSubScreen
{
	public class WarpPartialScreenViewModel
	{
		public event Action SlotDeactivated;
		public event Action OnChanged;
		
		public WarpBeaconCellContentViewModel ParentModel { get; private set; }

		public WarpPartialScreenViewModel(WarpBeaconCellContentViewModel parentModel)
		{
			ParentModel = parentModel;
		}

		public void Activate()
		{
			ParentModel.OnContentLocked += ContentLocked;
			// Locking is also routed to OnQueueChanged, so a lock as well as any change can raise
			// SlotDeactivated.
			ParentModel.OnContentLocked += OnQueueChanged;
			ParentModel.OnChanged += OnQueueChanged;
			ParentModel.OnContentOverdue += ContentOverdue;
			ParentModel.OnRepairWorkshopFreeSpaceChanged += RepairWorkshopFreeSpaceChanged;
		}

		private void OnQueueChanged()
		{
			// SlotDeactivated fires on every notification while the slot is unusable, not just on
			// the first transition.
			if (!ParentModel.IsSlotUsable)
			{
				SlotDeactivated.SafeInvoke();
			}
		}

		public void Deactivate()
		{
			ParentModel.OnContentLocked -= ContentLocked;
			ParentModel.OnContentLocked -= OnQueueChanged;
			ParentModel.OnChanged -= OnQueueChanged;
			ParentModel.OnContentOverdue -= ContentOverdue;
			ParentModel.OnRepairWorkshopFreeSpaceChanged -= RepairWorkshopFreeSpaceChanged;
		}

		private void ContentOverdue()
		{
			// Overdue content pops the current screen directly instead of going through
			// SlotDeactivated.
			QUATELORSystem.Instance.Back();
		}

		private void ContentLocked()
		{
		}

		public void PartialWarp()
		{
			ParentModel.Warp();
		}

		private void RepairWorkshopFreeSpaceChanged()
		{
			OnChanged.SafeInvoke();
		}
	}
}
