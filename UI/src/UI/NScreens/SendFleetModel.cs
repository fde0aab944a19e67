/*
 * Tracks which units, and how many of each, are picked for sending a fleet to a target. Setup
 * stores the target, creates SpeedFactor once and loads the totals available on the current
 * planet's fleet, leaving out Plasma. Every selection change clamps the count to those totals,
 * raises FleetSelectionChanged and recomputes the slowest selected unit. GetUnitContainer turns
 * the selection into a flight container drawn from the shared full-fleet provider. TotalUnits is
 * null until Setup or UpdateTotalUnits runs, so the max-count lookups need one of them first.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using static SA.Shared.Logic.Modules.UserLogic.Flights.Fleet;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using UnityEngine;

namespace UI.NScreens
{
    public class SendFleetModel
    {
        private readonly List<UnitInfo> _selectedUnits = new List<UnitInfo>();
        private List<UnitInfo> _totalUnits;
        /// <summary>
        /// Only non-null params are cached, so lookups for an unknown id query GameParams again
        /// each time.
        /// </summary>
        private Dictionary<string, UnitParams> _unitParamsCache = new Dictionary<string, UnitParams>();

        public List<UnitInfo> SelectedUnits
        {
            get { return _selectedUnits; }
        }

        public List<UnitInfo> TotalUnits
        {
            get { return _totalUnits; }
        }

        public IEnumerable<UnitInfo> ActiveSelection
        {
            get { return _selectedUnits.Where(u => u.Count > 0); }
        }

        public bool HasSelectedUnits
        {
            get { return _selectedUnits.Any(u => u.Count > 0); }
        }

        public SA.Shared.Logic.Modules.World.GalaxyLogic.GalaxyEntity Target { get; private set; }

        public NotifyFloat SpeedFactor { get; private set; }

        public UnitInfo SlowestUnit { get; private set; }

        public long FleetVolume
        {
            // Sums each type's Units parameter times its selected count. For example, 3 selected
            // units whose Units is 5 contribute 15.
            get { return SelectedUnits.Sum(u => GetUnitParams(u.Id).Units*u.Count); }
        }

        public void Setup(SA.Shared.Logic.Modules.World.GalaxyLogic.GalaxyEntity target)
        {
            Target = target;
            // The first instance is kept across later Setup calls, so anything bound to it stays
            // attached.
            if (SpeedFactor == null)
            {
                SpeedFactor = new NotifyFloat(1);
            }

            UpdateTotalUnits();
        }

        public void Deactivate()
        {
            // Replaces every subscriber with a no-op, so listeners from a closed screen stop
            // receiving events.
            FleetSelectionChanged = () => { };
            SlowestUnitChanged = () => { };
        }

        public event Action FleetSelectionChanged = () => { };
        public event Action SlowestUnitChanged = () => { };

        public void ClearSelectedUnits()
        {
            _selectedUnits.Clear();
        }

        public void UpdateTotalUnits()
        {
            // After the totals reload, each existing selection is clamped down to the new totals,
            // and a type no longer present drops to 0.
            _totalUnits = GetTotalUnits();

            foreach (var unitInfo in SelectedUnits)
            {
                UpdateSelectedCount(unitInfo);
            }
        }

        public UnitInfo GetSelection(string typeId)
        {
            var selection = SelectedUnits.FirstOrDefault(q => q.Id == typeId);
            // Even a lookup adds a zero-count entry for a missing type, so SelectedUnits can hold
            // entries with count 0.
            if (selection == null)
            {
                selection = new UnitInfo {Id = typeId, Count = 0};
                SelectedUnits.Add(selection);
            }

            return selection;
        }

        public int GetMaxCount(string unitId)
        {
            var total = TotalUnits.FirstOrDefault(u => u.Id == unitId);
            // A type that is not in the totals has a maximum of 0.
            var max = total != null ? total.Count : 0;
            return max;
        }

        public void SetSelection(List<UnitInfo> newSelection)
        {
            foreach (var unit in newSelection)
            {
                SetUnitSelection(unit.Id, unit.Count);
            }

            FleetSelectionChanged();
            UpdateSlowestUnit();
        }

        public void SetSelection(string unitId, int count)
        {
            SetUnitSelection(unitId, count);
            FleetSelectionChanged();
            UpdateSlowestUnit();
        }

        public UnitParams GetUnitParams(string unitId)
        {
            if (!_unitParamsCache.ContainsKey(unitId))
            {
                var unitParams = GameParams.Instance.GetUnitParams(unitId);
                if (unitParams == null)
                {
                    return null;
                }
                _unitParamsCache.Add(unitId, unitParams);
            }

            return _unitParamsCache[unitId];
        }

        /// <summary>
        /// Returns only selected units
        /// </summary>
        public UnitContainer GetUnitContainer()
        {
            // The full fleet also includes bunker units, while TotalUnits covers only the planet
            // fleet.
            var fleetProvider = GameClient.Instance.UserProvider.Fleet;
            var allUnitContainer = fleetProvider.FullFleet;
            var availableUnits = new List<Unit>();
            foreach (var unit in allUnitContainer.Units)
            {
                // Skip null
                if (unit == null) continue;

                // Calculate sum of equal units in selection
                int selectedCountSum = SelectedUnits
                    .Where(u => u.Id == unit.Id)
                    .Sum(u => u.Count);

                // The selected count is capped by what the full fleet holds, so 8 selected against
                // 5 present yields 5.
                int freeCount = Mathf.Min(selectedCountSum, unit.Count);

                if (freeCount <= 0) continue;

                var copy = new Unit(unit.Params, freeCount);
                availableUnits.Add(copy);
            }

            var flightUnitContainer = new UnitContainer(availableUnits);
            return flightUnitContainer;
        }

        private void SetUnitSelection(string unitId, int count)
        {
            var selection = GetSelection(unitId);
            var max = GetMaxCount(unitId);
            // A request of 12 with a maximum of 10 stores 10, and a negative request stores 0.
            selection.Count = Mathf.Clamp(count, 0, max);
        }

        private List<UnitInfo> GetTotalUnits()
        {
            // Only Plasma is filtered out here, so Defense units remain among the totals.
            Func<UnitInfo, bool> excludePlasma = info =>
            {
                var unitParams = GetUnitParams(info.Id);
                return unitParams.Category != UnitParams.CategoryType.Plasma;
            };

            var user = GameClient.Instance.User;
            var units = user.Planets.Planet.Fleet.UnitContainer.ConvertUnitsToUnitInfos()
                .Where(excludePlasma).ToList();

            return units;
        }

        private void UpdateSelectedCount(UnitInfo selectionInfo)
        {
            var max = 0;
            var total = TotalUnits.FirstOrDefault(u => u.Id == selectionInfo.Id);

            if (total != null)
            {
                // The selection can only shrink here. Selected 7 against a new total of 4 becomes
                // 4.
                max = Mathf.Min(selectionInfo.Count, total.Count);
            }

            selectionInfo.Count = max;
            FleetSelectionChanged();
        }

        private void UpdateSlowestUnit()
        {
            var lowest = ActiveSelection.ToList();

            UnitInfo slowest = null;
            // With no active type, no slowest unit is set and SlowestUnit stays null.
            if (lowest.Count > 0)
            {
                // Sorts by speed after the BattleSpeed bonus is applied, lowest first. When two
                // types have equal speed, the one with the larger Units value wins.
                slowest = lowest
                    .OrderBy(i => GameClient.Instance.User.Bonuses.ApplyBonusTo(GetUnitParams(i.Id).Speed, SA.Shared.Logic.Parameters.GameParameters.BoostTypes.BattleSpeed, i.Id))
                    .ThenByDescending(i => GetUnitParams(i.Id).Units).FirstOrDefault();
            }

            // This compares references. Selection entries are reused per type, so reselecting the
            // same slowest type does not raise SlowestUnitChanged.
            if (slowest == SlowestUnit) return;

            SlowestUnit = slowest;
            SlowestUnitChanged();
        }
    }
}
