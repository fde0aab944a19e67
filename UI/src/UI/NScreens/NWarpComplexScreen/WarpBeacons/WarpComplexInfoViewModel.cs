/*
 * Works out, for one warp slot's contents, which units are moved and which are lost, and the total
 * power of each group. RefreshUnits runs on setup and whenever the cell content reports it was
 * used, and then raises OnUnitsMovedLostChanged so the view rebuilds. Any change to the model's
 * warp slot queue raises OnContentMoved. Activation passes the content params to the cell-content
 * view model and activates the cell view model only if the slot still exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Monitors;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.TWC;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Utilities;
using UI.NScreens.NWarpComplexScreen.ViewModels;

namespace UI.NScreens.NWarpComplexScreen.WarpBeacons
{
	public sealed class WarpComplexInfoViewModel : ViewModelBase<WarpComplexInfoViewParams, TwcEventsMonitor>
	{
		/// <summary>
		/// Both lists are cleared and refilled in place, so holders of these references see the new
		/// contents.
		/// </summary>
		public readonly List<UnitInfo> MovedUnits = new List<UnitInfo>();
		public readonly List<UnitInfo> LostUnits = new List<UnitInfo>();

		public WarpBeaconCellViewModel ViewModelCell = new WarpBeaconCellViewModel();
		public WarpBeaconCellContentViewModel ViewModelCellContent = new WarpBeaconCellContentViewModel();
		public long UnitPowerMoved { get; private set; }
		public long UnitPowerLost { get; private set; }

		public WarpSlotContents WarpSlotContents
		{
			get
			{
				return ViewParams.ViewModelParamsWarpBeaconCellContent.WarpSlotContents;
			}
		}

		public List<UnitInfo> UnitsAvailableForWorkshop
		{
			// Computed again on every read from the slot's units and the workshop's current free
			// space.
			get { return WarpModule.GetUnitsAvailableForWorkshop(WarpSlotContents.Units, ViewModelCellContent.RepairWorkshopFreeSpace); }
		}

		protected override void OnInitialized()
		{
			ViewModelCell.Initialize();
			ViewModelCellContent.Initialize();
		}

		protected override void OnActivated()
		{
			ViewModelCellContent.Activate(ViewParams.ViewModelParamsWarpBeaconCellContent);
			WarpSlot warpSlot = ViewModelCellContent.WarpSlot;
			// content slot has expired
			if (warpSlot == null)
			{
				// An expired slot leaves ViewModelCell unactivated.
				OnSomeContentOverdue.SafeInvoke();
				return;
			}

			ViewModelCell.Activate(new WarpBeaconCellViewParams(warpSlot));
		}

		protected override void OnDeactivated()
		{
			ViewModelCell.Deactivate();
			ViewModelCellContent.Deactivate();
		}

		protected override void OnDeinitialized()
		{
			ViewModelCell.Deinitialize();
			ViewModelCellContent.Deinitialize();
		}

		protected override void Subscribe()
		{
			ViewModelCellContent.OnUsed += WarpSlotContentsUsed;
			Model.OnWarpSlotsQueueChanged += WarpSlotsQueueChanged;
		}

		protected override void Unsubscribe()
		{
			ViewModelCellContent.OnUsed -= WarpSlotContentsUsed;
			Model.OnWarpSlotsQueueChanged -= WarpSlotsQueueChanged;
		}

		#region PublicEvents

		public event Action OnUnitsMovedLostChanged;
		public event Action OnSomeContentOverdue;
		public event Action OnContentMoved;

		#endregion

		protected override void OnSetup()
		{
			RefreshUnits();
		}

		private void WarpSlotsQueueChanged(User user, List<WarpSlot> newQueue)
		{
			// if queue has changed (flight that transported content transferred to warp bay)
			// there is no way to accommodate new units using currently present workshop place
			// close this info so that new info screen (queue has changed -> info is out of date) can open
			OnContentMoved.SafeInvoke();
		}

		private void WarpSlotContentsUsed(bool allUnitsMoved)
		{
			RefreshUnits();
		}

		/// <summary>
		/// Units are matched by Id against the first moved entry with that Id. With Units A×10 and
		/// B×3 and moved A×6, LostUnits becomes A×4 and B×3; with moved A×10, A is skipped
		/// entirely. Moved units whose Id is not in Units do not affect LostUnits.
		/// </summary>
		private void RefreshUnits()
		{
			MovedUnits.Clear();

			// Used contents show the units actually moved; unused contents show what would fit
			// into the workshop's free space.
			MovedUnits.AddRange(WarpSlotContents.IsUsed ? WarpSlotContents.UnitsMoved : UnitsAvailableForWorkshop);

			LostUnits.Clear();
			foreach (UnitInfo unitInfo in WarpSlotContents.Units)
			{
				UnitInfo movedUnit = MovedUnits.FirstOrDefault(x=>x.Id == unitInfo.Id);
				if (movedUnit != null && movedUnit.Count == unitInfo.Count) continue;

				LostUnits.Add(movedUnit != null ? new UnitInfo { Count = unitInfo.Count - movedUnit.Count, Id = unitInfo.Id } : new UnitInfo { Count = unitInfo.Count, Id = unitInfo.Id });
			}

			// Both totals include the user's bonuses.
			UnitPowerMoved = Fleet.CalculateTotalPower(MovedUnits, Model.User.Bonuses);
			UnitPowerLost = Fleet.CalculateTotalPower(LostUnits, Model.User.Bonuses);

			OnUnitsMovedLostChanged.SafeInvoke();
		}
	}
}
