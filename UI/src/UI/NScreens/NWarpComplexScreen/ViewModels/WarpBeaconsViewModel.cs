/*
 * Exposes the user's warp capacity figures and slot list to the beacons view, and reports whether
 * the TWC building can still be upgraded. When the monitor reports units moved out of a warp slot,
 * it flags this on the view params and forwards the moved units.
 */
namespace UI.NScreens.NWarpComplexScreen.ViewModels
{
    using System;
    using System.Collections.Generic;
    using Client;
    using Client.ModelsProviders;
    using Client.Monitors;
    using QUATELOR.Common.BaseMVVM;
    using QUATELOR.Screens;
    using SA.Shared.Logic.Modules.UserLogic;
    using SA.Shared.Logic.Modules.UserLogic.TWC;
    using SA.Shared.Logic.Parameters.GameParameters;
    using SA.Shared.Logic.Storable.UserLogic;
    using SA.Shared.Logic.Utilities;
    using UI.NScreens.NWarpComplexScreen;
    using UI.NScreens.NWarpComplexScreen.Views;
    using UI.NScreens.NWarpComplexScreen.WarpBeacons;
    using UnityEngine;

    public sealed class WarpBeaconsViewModel : ViewModelBase<WarpBeaconsViewParams, TwcEventsMonitor>
    {
        public event Action<List<UnitInfo>> UnitsMovedEvent;

        public readonly WarpBeaconsSoftTutorialViewModel SoftTutorialViewModel = new WarpBeaconsSoftTutorialViewModel();

        public bool ScreenHasJustOpened = false;

        public long RepairWorkshopTotalSpace
        {
            get { return this.Model.User.Warp.Capacity; }
        }

        public long RepairWorkshopOccupiedSpace
        {
            // Total minus free, e.g. a total of 120 with 20 free gives 100 occupied.
            get { return this.RepairWorkshopTotalSpace - this.RepairWorkshopFreeSpace; }
        }

        public long RepairWorkshopFreeSpace
        {
            get { return this.Model.User.Warp.GetAvailableRepairShopCapacity(); }
        }

        public bool ShowUpgradeInfo
        {
            get { return this.CanUpgradeTwc(); }
        }

        public List<WarpSlot> WarpSlots
        {
            get { return this.Model.User.Warp.Slots; }
        }

        public void WarpSlotUnitsMoved(User user, WarpSlot warpSlot)
        {
            // The flag is set before the event fires so that handlers already see it.
            this.ViewParams.UnitsMovedToRepair = true;
            this.UnitsMovedEvent.SafeInvoke(warpSlot.Contents.UnitsMoved);
        } 

        protected override void Subscribe()
        {
            this.Model.OnWarpSlotUnitsMoved += this.WarpSlotUnitsMoved;
        }

        protected override void Unsubscribe()
        {
            this.Model.OnWarpSlotUnitsMoved -= this.WarpSlotUnitsMoved;
        }

        /// <summary>
        /// True while the current TWC level is below the maximum; level 4 with a maximum of 5 gives
        /// true, while level 5 gives false.
        /// </summary>
        private bool CanUpgradeTwc()
        {
            int twcLevel = GameClient.Instance.User.Planets.Planet.BuildingsModule.GetBuildingLevel(BuildingParams.SpecializationType.TWC);
            int maxTwcLevel = GameParams.Instance.GetMaxBuildingLevel(BuildingParams.SpecializationType.TWC);
            return twcLevel < maxTwcLevel;
        }
    }

    public sealed class WarpBeaconsViewParams : ViewParamsBase
    {
        public UI.NScreens.NWarpComplexScreen.Views.WarpBeaconsView.ViewComposition ViewComposition;
        public UI.NScreens.NWarpComplexScreen.WarpBeacons.WarpComplexInfoViewParams ViewModelParamsInfo;
        /// <summary>
        /// The scroller params are created with this object, while the other two stay null until
        /// they are assigned.
        /// </summary>
        public WarpBeaconsScrollerViewParams ViewModelParamsWarpBeaconsScroller = new WarpBeaconsScrollerViewParams();

        public bool UnitsMovedToRepair { get; set; }
    }
}
