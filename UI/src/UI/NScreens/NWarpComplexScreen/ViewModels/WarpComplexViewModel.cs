/*
 * Top-level view model of the warp complex screen. It creates the repair workshop and beacons
 * child view models on initialization and drops them on deinitialization. On activation it tells
 * the beacons model whether the screen was opened fresh. Its handlers turn monitor events into
 * events that carry amounts of space, where each unit type counts as its count times the per-unit
 * Units parameter.
 */
namespace UI.NScreens.NWarpComplexScreen.ViewModels
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Client;
    using Client.Monitors;
    using QUATELOR.Common.BaseMVVM;
    using QUATELOR.Screens;
    using SA.Shared.Logic.Modules.UserLogic;
    using SA.Shared.Logic.Modules.UserLogic.TWC;
    using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
    using SA.Shared.Logic.Parameters.GameParameters;
    using SA.Shared.Logic.Storable.UserLogic;
    using SA.Shared.Logic.Utilities;

    public sealed class WarpComplexViewModel : ViewModelBase<WarpComplexScreenParams, TwcEventsMonitor>
    {
        public event Action<IList<UnitInfo>, long> OnRepairWorkshopUnitsAdded;

        public event Action<long> OnRepairWorkshopTotalSpaceIncreased;

        /// <summary>
        /// Starts with an empty handler, so the direct RepairApplied calls below always have
        /// something to invoke.
        /// </summary>
        public event Action<long> RepairApplied = (amount) => { };

        public RepairWorkshopViewModel RepairWorkshop { get; private set; }

        public WarpBeaconsViewModel WarpBeacons { get; private set; }

        public double MaxCapacity
        {
            get { return this.Model.User.Warp.Capacity; }
        }

        public long CurrentCapacity
        {
            // The available space is read through GameClient.Instance, not through the Model, and
            // the capacity is cast down from double. For example, capacity 100 with 40 available
            // gives 60.
            get { return (long)this.MaxCapacity - GameClient.Instance.User.Warp.GetAvailableRepairShopCapacity(); }
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            this.RepairWorkshop = new RepairWorkshopViewModel();
            this.WarpBeacons = new WarpBeaconsViewModel();
        }

        protected override void OnActivated()
        {
            // True only when the show type is Open.
            this.WarpBeacons.ScreenHasJustOpened = this.ViewParams.ShowType == QUATELORScreen.ShowType.Open;
        }

        protected override void OnDeactivated()
        {
        }

        protected override void OnDeinitialized()
        {
            base.OnDeinitialized();
            this.RepairWorkshop = null;
            this.WarpBeacons = null;
        }

        protected override void Subscribe()
        {
            this.Model.OnRepairWorkshopUnitsAdded += this.RepairWorkshopUnitsAdded;
            this.Model.OnRepairWorkshopTotalSpaceChanged += this.RepairWorkshopTotalSpaceChanged;
            this.Model.OnTWCRepairWorkshopRevivesApplied += this.OnRepairApplied;
            this.Model.OnWarpSlotUnitsMoved += this.WarpSlotUnitsMovedHandler;
        }

        protected override void Unsubscribe()
        {
            this.Model.OnRepairWorkshopUnitsAdded -= this.RepairWorkshopUnitsAdded;
            this.Model.OnRepairWorkshopTotalSpaceChanged -= this.RepairWorkshopTotalSpaceChanged;
            this.Model.OnTWCRepairWorkshopRevivesApplied -= this.OnRepairApplied;
            this.Model.OnWarpSlotUnitsMoved -= this.WarpSlotUnitsMovedHandler;
        }

        private void RepairWorkshopTotalSpaceChanged(User user, long previousTotalSpace, long totalSpace)
        {
            // Passes the change in size, e.g. 50 to 80 gives 30; a shrink gives a negative value.
            this.OnRepairWorkshopTotalSpaceIncreased.SafeInvoke(totalSpace - previousTotalSpace);
        }

        private void RepairWorkshopUnitsAdded(User user, IList<UnitInfo> units)
        {
            // Selected ships are invalidated before the event fires, so handlers see the refreshed
            // selection state.
            this.ViewParams.ViewModelParamsRepairWorkshop.InvalidateSelectedShips();

            // Space is the sum of count times the per-unit Units value, e.g. 3 units of size 2
            // plus 1 unit of size 5 gives 11.
            var unitsSpace = units.Sum(unitInfo => unitInfo.Count * GameParams.Instance.GetUnitParams(unitInfo.Id).Units);
            this.OnRepairWorkshopUnitsAdded.SafeInvoke(units, unitsSpace);
        }

        private void WarpSlotUnitsMovedHandler(User user, WarpSlot warpSlot)
        {
            var unitsSpace = warpSlot.Contents.Units.Sum(unitInfo => unitInfo.Count * GameParams.Instance.GetUnitParams(unitInfo.Id).Units);
            // Units moved out of a slot are reported as negative space, while OnRepairApplied
            // reports 0.
            this.RepairApplied(-unitsSpace);
        }

        private void OnRepairApplied(User user, IList<UnitRepair> repairs)
        {
            this.RepairApplied(0);
        }
    }
}
