/*
 * Backs one warp beacon cell's contents. It reads a WarpSlotContents from its view params and
 * derives power, repair-shop space and AM-price figures from it and from the model's user and
 * planet. OnSetup fixes the price and the smallest unit size once, and the other properties are
 * recomputed from the model on each read. Warp either opens a resources screen showing the
 * shortfall or enqueues a command that moves the units to maintenance, keeping that command so
 * repeat calls are ignored until OnActivated clears it. Model events are filtered by flight id and
 * turned into the cell's own events.
 */
using System.Collections.Generic;
using System.Linq;
using QUATELOR;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Modules.UserLogic.TWC;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Utilities;
using UI.Helpers;
using Client.Monitors;
using QUATELOR.Common.BaseMVVM;
using Client.Helpers;
using MelveLia.UnityLogClient;
using QUATELOR.Screens;
using SA.Shared.Client;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using UI.NScreens.NBoostCategoriesScreen;
using UI.NScreens.NResourcesContextUseScreen;
using QUATELOR.Localization;
using SA.Shared.Logic.SharedLogic.Modules.UserLogic;

namespace UI.NScreens.NWarpComplexScreen.ViewModels
{
	public class WarpBeaconCellContentViewModel : ViewModelBase<WarpBeaconCellContentViewParams, TwcEventsMonitor>
	{
		/// <summary>
		/// Smallest Units value among the game unit params whose ids occur in the contents; it
		/// stays long.MinValue until OnSetup runs.
		/// </summary>
		private long _minSizeUnitSize = long.MinValue;

		/// <summary>
		/// Command sent by Warp. While it is non-null a move counts as in progress, and only
		/// OnActivated resets it.
		/// </summary>
		private ICommand _enqueuedCommand;
		public event System.Action<bool> OnUsed;
		public event System.Action OnChanged;
		public event System.Action OnContentLocked;
		public event System.Action OnContentOverdue;
		public event System.Action OnRepairWorkshopFreeSpaceChanged;

		public bool IsUsed => WarpSlotContents.IsUsed;

		public int FlightId => WarpSlotContents.FlightId;

		public WarpSlotContents WarpSlotContents => ViewParams.WarpSlotContents;

		/// <summary>
		/// Looks the slot up by flight id on each read, so it becomes null once the contents are in
		/// no slot.
		/// </summary>
		public WarpSlot WarpSlot => Model.User.Warp.GetSlotByFlightId(WarpSlotContents.FlightId);

		public bool IsFullyWarped => WarpHelper.IsFullyWarped(WarpSlotContents);

		public long Power
		{
			get
			{
				return Fleet.CalculateTotalPower(WarpSlotContents.Units, Model.User.Bonuses);
			}
		}

		public long PowerSaved
		{
			get
			{
				return Fleet.CalculateTotalPower(WarpSlotContents.UnitsMoved, Model.User.Bonuses);
			}
		}

		/// <summary>
		/// Example: Power 1000 and PowerSaved 600 give PowerLost 400.
		/// </summary>
		public long PowerLost => Power - PowerSaved;

		public long PowerPotentialLosses => WarpHelper.CalculatePotentialWarpPowerLoss(WarpSlotContents.Units, RepairWorkshopFreeSpace);

		public long RepairWorkshopFreeSpace => Model.User.Warp.GetAvailableRepairShopCapacity();

		public long UnitsOccupiedSpace => Fleet.CalculateFleetUnits(WarpSlotContents.Units);

		/// <summary>
		/// Example: 50 free space against 80 occupied space gives false.
		/// </summary>
		public bool CanWarpCompletely => RepairWorkshopFreeSpace >= UnitsOccupiedSpace;

		public long WarpPrice { get; private set; }

		/// <summary>
		/// Compares against the WarpPrice fixed in OnSetup, not a freshly computed cost.
		/// </summary>
		public bool IsEnoughResources => Model.UserPlanet.Resources.AM >= WarpPrice;

		/// <summary>
		/// Only AM is set. The value is negative when the planet holds more than the price; for
		/// example, price 500 with 300 AM gives 200.
		/// </summary>
		public Resources LackOfResources
		{
			get
			{
				return new Resources
				{
					AM = WarpPrice - Model.UserPlanet.Resources.AM
				};
			}
		}

		private RepairShopBuilding RepairShopBuilding => Model.UserPlanet.RepairShopBuilding;

		public bool IsEnoughFreeSpaceForPartialWarp => RepairWorkshopFreeSpace < _minSizeUnitSize;

		public bool IsProcessing => _enqueuedCommand != null;

		public bool IsPremium => WarpSlot?.Type == WarpSlotType.Premium;

		public bool IsContentInASlot => WarpSlot != null;

		public bool IsSlotUsable => WarpSlot?.CanWarp() ?? false;

		/// <summary>
		/// True only for a premium slot in the Unlocked state, so regular slots always report
		/// false.
		/// </summary>
		public bool IsSlotUnlocked => WarpSlot?.Type == WarpSlotType.Premium && WarpSlot?.State == WarpSlotState.Unlocked;

		/// <summary>
		/// Opens the boost categories screen at the superbeacon section without adding it to
		/// history, and only while the slot is not unlocked.
		/// </summary>
		public void Unlock()
		{
			if (!IsSlotUnlocked)
			{
				NBoostsCategoriesScreenParameters screenParams = new NBoostsCategoriesScreenParameters(StartShowingBoostCategoriesFrom.Superbeacon)
				{
					PushToHistory = false
				};

				QUATELORSystem.Instance.ShowScreen(ScreenType.BoostCategories, screenParams);
			}
		}

		public bool GetIsNotEnoughResources()
		{
			return !IsEnoughResources;
		}

		public void Warp()
		{
			// IsSlotUsable is false for a null slot, so warpSlot is non-null once past the guard.
			WarpSlot warpSlot = WarpSlot;
			if (!IsSlotUsable || IsProcessing)
			{
				return;
			}

			UserPlanet userPlanet = Model.UserPlanet;
			// The cost is recomputed here from the current units rather than taken from WarpPrice.
			Resources moveToRepairShopAMCost = RepairShopBuilding.GetMoveToRepairShopAMCost(WarpSlotContents.Units);
			if (!userPlanet.Has(moveToRepairShopAMCost))
			{
				// The shortfall shown to the player is the cost minus what the planet holds.
				Resources resources = moveToRepairShopAMCost - userPlanet.Resources;
				string title = NLocaleSystem.GetString("twc_warp");
				string spriteName = IconsHelper.GetWarpSpriteName();
				ItemTarget target = new ItemTarget
				{
					TargetType = EntityParams.EntityType.None
				};
				NResourcesContextUseScreenParameters screenParams = new NResourcesContextUseScreenParameters(resources, title, spriteName, target);
				QUATELORSystem.Instance.ShowScreen(ScreenType.ResourcesContext, screenParams);
			}
			else
			{
				// Stored before enqueueing so IsProcessing turns true and blocks further Warp
				// calls.
				_enqueuedCommand = new MoveUnitsToMaintenenceCmd
				{
					FlightId = warpSlot.Contents.FlightId
				};
				GameClient.Instance.Commander.EnqueueCommand(_enqueuedCommand, CommandFailBehaviour.RaiseError);

				if (WarpSlotContents != null)
				{
					// Startlooging
					string logMessageChain = "units:";
					foreach (UnitInfo unit in WarpSlotContents.Units)
						logMessageChain += unit.Id + ":" + unit.Count;

					if (WarpSlotContents.UnitsMoved != null && WarpSlotContents.UnitsMoved.Count > 0)
					{
						logMessageChain += "unitsmoved:";
						foreach (UnitInfo unit in WarpSlotContents.UnitsMoved)
							logMessageChain += unit.Id + ":" + unit.Count;
					}

					LogManager.SendCustomLogMessage(LogTypeEnum.twc.ToString(), LogCmdEnum.torepair.ToString(), logMessageChain);

					logMessageChain = string.Empty;
					// endLooging
				}
			}
		}

		/// <summary>
		/// Clearing the command here lets Warp run again after the view is reactivated.
		/// </summary>
		protected override void OnActivated()
		{
			_enqueuedCommand = null;
		}

		protected override void OnSetup()
		{
			// The price is taken once, from the units present at setup.
			WarpPrice = (long)RepairShopBuilding.GetMoveToRepairShopAMCost(WarpSlotContents.Units).AM;
			// At least one unit id in the contents must match a game unit param, since Min throws
			// on an empty sequence.
			_minSizeUnitSize = GameParams.Instance.Units.Where(q => WarpSlotContents.Units.Any(unit => unit.Id == q.Id)).Min(q => q.Units);
		}

		protected override void OnDeactivated()
		{
		}

		/// <summary>
		/// Each handler added here must be removed in Unsubscribe using the same method group.
		/// </summary>
		protected override void Subscribe()
		{
			Model.OnWarpSlotsQueueChanged += WarpSlotsQueueChanged;
			Model.OnWarpSlotUnitsMoved += WarpSlotUnitsMoved;
			Model.OnWarpSlotUnlocked += WarpSlotUnlocked;
			Model.OnWarpSlotLocked += WarpSlotLocked;

			Model.OnRepairWorkshopUnitsAdded += RepairWorkshopUnitsAdded;
			Model.OnRepairWorkshopTotalSpaceChanged += RepairWorkshopTotalSpaceChanged;
		}

		protected override void Unsubscribe()
		{
			Model.OnWarpSlotsQueueChanged -= WarpSlotsQueueChanged;
			Model.OnWarpSlotUnitsMoved -= WarpSlotUnitsMoved;
			Model.OnWarpSlotUnlocked -= WarpSlotUnlocked;
			Model.OnWarpSlotLocked -= WarpSlotLocked;

			Model.OnRepairWorkshopUnitsAdded -= RepairWorkshopUnitsAdded;
			Model.OnRepairWorkshopTotalSpaceChanged -= RepairWorkshopTotalSpaceChanged;
		}

		private void RepairWorkshopTotalSpaceChanged(User user, long prpeviousTotalSpace, long newTotalSpace)
		{
			OnRepairWorkshopFreeSpaceChanged.NullCheckInvoke();
		}

		private void RepairWorkshopUnitsAdded(User user, IList<UnitInfo> unitsMoved)
		{
			OnRepairWorkshopFreeSpaceChanged.NullCheckInvoke();
		}

		/// <summary>
		/// A missing slot means the contents are no longer in the queue. A found slot that is not
		/// an unlocked premium one reports the content as locked.
		/// </summary>
		private void WarpSlotsQueueChanged(User user, List<WarpSlot> warpSlots)
		{
			WarpSlot warpSlot = WarpSlot;
			if (warpSlot == null)
			{
				OnContentOverdue.SafeInvoke();
			}
			else if (!IsSlotUnlocked)
			{
				OnContentLocked.SafeInvoke();
			}
		}

		private void WarpSlotUnitsMoved(User user, WarpSlot warpSlot)
		{
			// Only this cell's flight reports use, but the free-space event fires for moves in any
			// slot.
			if (IsInWarpSlot(warpSlot))
			{
				OnUsed.SafeInvoke(IsFullyWarped);
			}

			OnRepairWorkshopFreeSpaceChanged.NullCheckInvoke();
		}

		private void WarpSlotLocked(User user, WarpSlot warpSlot)
		{
			if (IsInWarpSlot(warpSlot))
			{
				OnChanged.SafeInvoke();
			}
		}

		private void WarpSlotUnlocked(User user, WarpSlot warpSlot)
		{
			if (IsInWarpSlot(warpSlot))
			{
				OnChanged.SafeInvoke();
			}
		}

		/// <summary>
		/// Matches by flight id, and returns false if either contents object is null.
		/// </summary>
		private bool IsInWarpSlot(WarpSlot warpSlot)
		{
			if (WarpSlotContents != null && warpSlot.Contents != null)
			{
				return WarpSlotContents.FlightId == warpSlot.Contents.FlightId;
			}

			return false;
		}
	}
}
