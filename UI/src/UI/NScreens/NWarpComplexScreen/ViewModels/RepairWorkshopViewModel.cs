/*
 * Backs the repair workshop screen. It keeps the player's per-type selection of damaged units in
 * the view params object, works out cost, time, power, volume and capacity from that selection,
 * and sends start, instant-repair, speed-up and apply-completion commands through the game
 * client's commander. Model events for added units and finished revives rebuild the repairable
 * list or drop the tracked repair. Those model events are bound from initialization to
 * deinitialization, while the map-warning and internal completion handlers are bound only between
 * activation and deactivation. Views redraw on OnModelChanged and OnShipsSelectionChanged.
 */
using Client;
using Client.Monitors;
using Core;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Localization;
using QUATELOR.Screens;
using SA.Shared.Client;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Parameters.GameParameters;
using static SA.Shared.Logic.Parameters.GameParameters.BuildingParams;
using SA.Shared.Logic.Storable.UserLogic;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;
using SA.Shared.Logic.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.Helpers;
using UI.NScreens.NResourcesContextUseScreen;
using UnityEngine;
using ScreenType = QUATELOR.Screens.ScreenType;

namespace UI.NScreens.NWarpComplexScreen.ViewModels
{
    /// <summary>
    /// Holds the selection outside the view model. UnitsSelected is readonly, so the list instance
    /// never changes and is only cleared or edited in place.
    /// </summary>
    public sealed class RepairWorkshopViewParams : ViewParamsBase
    {
        public readonly List<UnitInfo> UnitsSelected = new List<UnitInfo>();
        /// <summary>
        /// Set to true by InvalidateSelectedShips and to false by ResetShipsSelection.
        /// </summary>
        public bool InvalidateStateOnOpen = true;
        public void InvalidateSelectedShips()
        {
            InvalidateStateOnOpen = true;
            UnitsSelected.Clear();
        }
    }

    public sealed class RepairWorkshopViewModel : ViewModelBase<RepairWorkshopViewParams, TwcEventsMonitor>
    {
        public event Action OnModelChanged;
        public event Action OnShipsSelectionChanged;
        public event Action OnApplied;

        /// <summary>
        /// Snapshot of the warp's repairable units, rebuilt by Refresh. It stays null until the
        /// first Refresh in OnActivated, and GetTotalUnitCount and GetUnits depend on it.
        /// </summary>
        public List<UnitInfo> UnitsToRepair { get; private set; }

        public List<UnitInfo> UnitsSelected => ViewParams.UnitsSelected;
        public User User => GameClient.Instance.User;
        public UserPlanet UserPlanet => GameClient.Instance.PlanetProvider.UserPlanet;

        // Unit repairing selection
        private string _selectedShipType;
        public string SelectedShipType => _selectedShipType;

        // Properties
        public bool ReadyToRepair => User.Warp.UnitsToRepair.Count > 0;
        public bool IsEmpty => User.Warp.UnitsToRepair.Count == 0;

        // RepairProcess
        private UnitRepair _activeRepairProcess;
        /// <summary>
        /// A tracked repair counts as running only while it is active and not yet complete; a
        /// finished but unapplied repair returns false.
        /// </summary>
        public bool RepairInProgress => _activeRepairProcess != null && _activeRepairProcess.IsActive && !_activeRepairProcess.IsComplete;
        public UnitRepair ActiveRepairProgress => _activeRepairProcess;

        public Resources RepairResourcesCost => UserPlanet.RepairShopBuilding.GetRepairCost(UnitsSelected);

        public uint InstantRepairCost => UserPlanet.RepairShopBuilding.GetInstantRepairCost(UnitsSelected);

        public long CurrentPower => Fleet.CalculateTotalPower(UnitsSelected, GameClient.Instance.User.Bonuses);

        public long CurrentVolume => Fleet.CalculateFleetUnits(UnitsSelected);

        public double MaxCapacity => User.Warp.Capacity;

        /// <summary>
        /// Used capacity is the truncated maximum minus what is still free. For example, a capacity
        /// of 500.0 with 120 free gives 380.
        /// </summary>
        public long CurrentCapacity => (long)MaxCapacity - User.Warp.GetAvailableRepairShopCapacity();

        private event Action OnRepairActionDone;

        // Time
        public float RepairTime
        {
            get
            {
                Building repairBuilding = UserPlanet.GetBuilding(SpecializationType.TWC);
                double repairSpeedMod = repairBuilding.Params.GetBuildingBoostValue<double>(BoostTypes.TwcRepairSpeed);
                float twcRepairSpeedCoef = (float)GameParams.Instance.TWCTimeCoef;
                // Sums the production time of every selected type at its selected count, scales
                // the total by the TWC coefficient, then divides by one plus the building's
                // repair-speed boost. For example, times 100 and 60 with a coefficient of 0.5 give
                // 80, and a 0.25 boost brings that to 64.
                float time = twcRepairSpeedCoef * UnitsSelected.Select(u => UserPlanet.GetUnitProductionTime(GameParams.Instance.GetUnitParams(u.Id), u.Count)).Sum();
                time = (float)(time / (1 + repairSpeedMod));
                return time;
            }
        }

        public void InvalidateSelection()
        {
            ViewParams.InvalidateSelectedShips();
        }
        /// <summary>
        /// Adds a zero-count entry when the type is missing, so a lookup changes the selection.
        /// Later calls then return the same object.
        /// </summary>
        public UnitInfo GetSelectedUnitInfo(string typeId)
        {
            var result = UnitsSelected.FirstOrDefault(q => q.Id == typeId);
            if (result == null)
            {
                result = new UnitInfo { Id = typeId, Count = 0 };
                UnitsSelected.Add(result);
            }
            return result;
        }
        public int GetTotalUnitCount(string typeId)
        {
            var unitInfo = UnitsToRepair.FirstOrDefault(q => q.Id == typeId);
            return unitInfo != null ? unitInfo.Count : 0;
        }
        public void SetSelectedShipType(string typeId)
        {
            _selectedShipType = typeId;
        }
        /// <summary>
        /// Merges rather than replaces, so types absent from newSelection keep their old counts.
        /// The selection-changed event fires once, after all entries are set.
        /// </summary>
        public void SetUnitsSelection(List<UnitInfo> newSelection)
        {
            foreach (var i in newSelection)
                SetUnitSelection(i);
            UnitSelectionChanged();
        }
        public void UnitSelectionChanged()
        {
            OnShipsSelectionChanged.SafeInvoke();
        }
        public void SetUnitSelection(UnitInfo unitInfo)
        {
            string typeId = unitInfo.Id;
            int count = unitInfo.Count;
            SetUnitSelection(typeId, count);
        }
        /// <summary>
        /// Updates the existing entry in place or appends a new one. A zero count is stored as an
        /// entry, and no event is raised here.
        /// </summary>
        public void SetUnitSelection(string typeId, int count)
        {
            var result = UnitsSelected.FirstOrDefault(q => q.Id == typeId);
            if (result != null)
            {
                result.Count = count;
            }
            else
            {
                UnitsSelected.Add(new UnitInfo() { Id = typeId, Count = count });
            }
        }

        /// <summary>
        /// Zero when no repair is tracked. Otherwise the cost is priced from the remaining time of
        /// that repair's timeline under the short speed-up parameters.
        /// </summary>
        public uint InstantBoostCost => ActiveRepairProgress == null
            ? 0
            : User.Timelines.CalculateSpeedUpCost(ActiveRepairProgress.Timeline.RemainingTime, SpeedUpParams.Sufs.Short.ToString());

        public uint GetInstantBoostCost()
        {
            return InstantBoostCost;
        }

        /// <summary>
        /// Unlike InvalidateSelectedShips, this sets the open flag to false. It also clears the
        /// chosen ship type and raises OnModelChanged rather than the selection event.
        /// </summary>
        public void ResetShipsSelection()
        {
            ViewParams.InvalidateStateOnOpen = false;
            UnitsSelected.Clear();
            _selectedShipType = string.Empty;

            TriggerChanges();
        }

        public float GetSelectedVolumeByShipType(string typeId)
        {
            var selectedUnitInfo = UnitsSelected.FirstOrDefault(q => q.Id == typeId);
            if (selectedUnitInfo == null)
                return 0;

            UnitParams unitParams = GameParams.Instance.GetUnitParams(typeId);

            // Volume is the per-unit Units value times the selected count, so 3 per unit with 10
            // selected gives 30, returned as a float.
            long volume = unitParams.Units * selectedUnitInfo.Count;

            return volume;
        }

        public float GetSelectedPowerByShipType(string typeId)
        {
            var selectedUnitInfo = UnitsSelected.FirstOrDefault(q => q.Id == typeId);
            if (selectedUnitInfo == null)
                return 0;

            UnitParams unitParams = GameParams.Instance.GetUnitParams(typeId);

            // Power per unit includes the user's bonuses and is then multiplied by the selected
            // count.
            long power = Fleet.CalculateUnitPower(unitParams, Model.User.Bonuses) * selectedUnitInfo.Count;

            return power;
        }


        public void InstantBoost()
        {
            // OnModelChanged fires whatever the result, but OnApplied fires only on success.
            var cmd = new InstantSpeedUpTimelineCommand(ActiveRepairProgress);
            GameClient.Instance.Commander.EnqueueCommand(cmd, CommandExecutionType.Normal, CommandFailBehaviour.ShowError, response =>
                {
                    if (response.Result == ResultCode.Success)
                    {
                        OnApplied.NullCheckInvoke();
                    }
                    OnModelChanged.SafeInvoke();
                }, null
            );
        }

        public void InstantRepair()
        {
            // Sends fresh copies of the selected entries, zero counts included, so the command
            // holds no objects from the selection list that is cleared on success.
            var cmd = new InstantUnitsRepairCmd
            {
                Units = UnitsSelected
                          .Select(x => new UnitInfo { Id = x.Id, Count = x.Count })
                          .ToList()
            };

            GameClient.Instance.Commander.EnqueueCommand(cmd, CommandExecutionType.Normal, CommandFailBehaviour.ShowError, responseResult =>
            {
                if (responseResult.Result == ResultCode.Success)
                {
                    // Marks the open flag true and empties the selection before listeners hear
                    // OnApplied.
                    InvalidateSelection();
                    OnApplied.NullCheckInvoke();
                    UnitsSelected.Clear();
                    TriggerChanges();
                }
            }, null);
        }
        public bool BeginRepair()
        {
            // Returns false when nothing is selected or resources fall short. A true result means
            // only that the command was queued, not that the server accepted it.
            if (UnitsSelected.Sum(ships => ships.Count) == 0)
            {
                MainApplication.Instance.UIPopupSystem.CreateBlueInfoPopup(NLocaleSystem.GetString("n_twc_repair_popup_no_ships_selected"));
                return false;
            }

            var planet = UserPlanet;
            if (planet.Resources.IsLess(RepairResourcesCost, true))
            {
                // Sends the player to the resources screen, passing the full repair cost.
                MainApplication.Instance.QUATELORSystem.ShowScreen(ScreenType.ResourcesContext,
                    new NResourcesContextUseScreenParameters(
                        RepairResourcesCost,
                        NLocaleSystem.GetString("twc_repair_process"),
                        IconsHelper.GetRepairSpriteName(),
                        new ItemTarget { TargetType = EntityParams.EntityType.Building }
                    )
                );
                return false;
            }

            // Drops zero-count entries, which GetSelectedUnitInfo can leave behind, and copies the
            // rest. The callback reuses this list for the log line.
            var units = UnitsSelected
                .Where(x => x.Count > 0)
                .Select(x => new UnitInfo { Id = x.Id, Count = x.Count }).ToList();

            var cmd = new StartUnitsRepairingCmd
            {
                Units = units
            };

            GameClient.Instance.Commander.EnqueueCommand(cmd, CommandExecutionType.Normal, CommandFailBehaviour.ShowError, responseResult =>
            {
                if (responseResult.Result == ResultCode.Success)
                {
                    UnitsSelected.Clear();
                    // After success, the tracked repair is the first active entry; unlike
                    // OnActivated, this lookup does not exclude complete ones.
                    var activeRepair = Model.UserPlanet.UnitRepairs.FirstOrDefault(x => x.IsActive);
                    _activeRepairProcess = activeRepair;
                    TriggerChanges();
                    // Pairs are joined with no separator, so ships a×3 and b×5 log as "a:3b:5".
                    string tempUnits = string.Empty;
                    foreach (var un in units)
                        tempUnits += un.Id + ":" + un.Count;
                    MelveLia.UnityLogClient.LogManager.SendCustomLogMessage(
                        LogTypeEnum.twc.ToString(),
                        LogCmdEnum.repair.ToString(),
                        tempUnits);
                    tempUnits = string.Empty;
                }
                else if (responseResult.ErrorCode == SA.Shared.Logic.Commands.Results.ErrorCode.TWC_RepairLimitReached)
                {
                    MainApplication.Instance.UIPopupSystem.CreateBlueInfoPopup(NLocaleSystem.GetString("n_twc_popup_workshop_reached"));
                }
            }, null);

            return true;
        }

        /// <summary>
        /// Returns Resources.Empty for a type that is not selected; otherwise returns that single
        /// entry's cost.
        /// </summary>
        public Resources GetRepairResourcesCostByShipType(string typeId)
        {
            UnitInfo unit = UnitsSelected.FirstOrDefault(q => q.Id == typeId);

            if (unit == null)
                return Resources.Empty;

            return Model.UserPlanet.RepairShopBuilding.GetRepairCost(unit);
        }

        /// <summary>
        /// Tries percentages from 0 to 100 of every repairable stack and stops at the first one the
        /// planet cannot afford, so i-1 is the largest affordable step. If all 101 are affordable,
        /// i ends at 101 and 100% is chosen. If it stops at 38, it selects 37% and returns 0.37.
        /// With max set, 100% is selected regardless of resources.
        /// </summary>
        public float GetApproximateUnitsSelection(bool max = false)
        {
            var planet = Model.UserPlanet;
            int i = 0;
            for (; i < 101; i++)
            {
                Resources cost = Model.UserPlanet.RepairShopBuilding.GetRepairCost(GetUnits(i));
                if (!planet.Has(cost))
                    break;
            }
            SetUnitsSelection(GetUnits(max ? 100 : i - 1));
            return (max ? 100 : i - 1) * 0.01f;
        }

        /// <summary>
        /// These model subscriptions last for the view model's whole lifetime, unlike the ones made
        /// on activation.
        /// </summary>
        protected override void OnInitialized()
        {
            Model.OnRepairWorkshopUnitsAdded += RepairWorkshopUnitsAdded;
            Model.OnRepairWorkshopReviveCompleted += OnRepairProcessDone;
        }

        /// <summary>
        /// The order matters: the snapshot is rebuilt without clearing the selection, then an
        /// unfinished repair is picked up, handlers are attached, and finally any finished but
        /// unapplied repair is applied.
        /// </summary>
        protected override void OnActivated()
        {
            Refresh(false);
            _activeRepairProcess = Model.UserPlanet.UnitRepairs
                .FirstOrDefault(q => q.IsActive && !q.IsComplete);
            Model.User.Context.LocalMapWarnings.TWCRepairWorkshopUnitsAddedEvent += OnTwcRepairWorkshopUnitsAdded;
            OnRepairActionDone += OnActiveRepairProcessComplete;
            TryApplyCompleteRepair();
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            Model.User.Context.LocalMapWarnings.TWCRepairWorkshopUnitsAddedEvent -= OnTwcRepairWorkshopUnitsAdded;
            OnRepairActionDone -= OnActiveRepairProcessComplete;
        }

        protected override void OnDeinitialized()
        {
            Model.OnRepairWorkshopUnitsAdded -= RepairWorkshopUnitsAdded;
            Model.OnRepairWorkshopReviveCompleted -= OnRepairProcessDone;
        }

        /// <summary>
        /// Always raises the selection-changed event, even when the selection is kept.
        /// </summary>
        void Refresh(bool invalidateSelection)
        {
            UnitsToRepair = Model.User.Warp.UnitsToRepair.Values.ToList();
            if (invalidateSelection)
            {
                InvalidateSelection();
            }
            OnShipsSelectionChanged.SafeInvoke();
        }
        /// <summary>
        /// New repairable units reset the open flag to true and clear the selection, along with
        /// rebuilding the list.
        /// </summary>
        void RepairWorkshopUnitsAdded(User user, IList<UnitInfo> units)
        {
            Refresh(true);
        }
        void TriggerChanges()
        {
            OnModelChanged.NullCheckInvoke();
        }

        /// <summary>
        /// Map warnings about added units clear the selection with the open flag set to false.
        /// </summary>
        void OnTwcRepairWorkshopUnitsAdded(User user, IList<UnitInfo> units)
        {
            ResetShipsSelection();
        }

        /// <summary>
        /// Forwards through a private event that has a handler only while the screen is active.
        /// While inactive, the tracked repair is not cleared here, and OnActivated re-reads it
        /// instead.
        /// </summary>
        void OnRepairProcessDone(UnitRepair repair)
        {
            OnRepairActionDone.NullCheckInvoke();
        }

        /// <summary>
        /// Drops the tracked repair, then applies its completion if the screen is still active.
        /// </summary>
        private void OnActiveRepairProcessComplete()
        {
            this._activeRepairProcess = null;
            TriggerChanges();
            TryApplyCompleteRepair();
        }


        /// <summary>
        /// Each stack count is scaled by the percentage and rounded, so 7 units at 30% gives 2.1,
        /// which rounds to 2.
        /// </summary>
        List<UnitInfo> GetUnits(int percent)
        {
            List<UnitInfo> unitsToCheck = new List<UnitInfo>();
            UnitsToRepair.ForEach(unit =>
            {
                unitsToCheck.Add(new UnitInfo { Id = unit.Id, Count = Mathf.RoundToInt(unit.Count * percent * 0.01f) });
            }
            );
            return unitsToCheck;
        }

        /// <summary>
        /// Does nothing while inactive and checks only the first repair entry. The apply command
        /// ignores failures, and listeners are notified only on success.
        /// </summary>
        private void TryApplyCompleteRepair()
        {
            if (!IsActive)
                return;
            var complete = Model.UserPlanet.UnitRepairs.FirstOrDefault();
            if (complete != null && complete.IsComplete && !complete.IsApplied)
            {
                GameClient.Instance.Commander.EnqueueCommand(new ApplyEntityCompletion(ApplicableEntityType.UnitRepair), CommandFailBehaviour.IgnoreAny, result =>
                {
                    if (result.Success)
                    {
                        OnApplied.NullCheckInvoke();
                        TriggerChanges();
                    }
                }, null);
            }
        }
    }
}
