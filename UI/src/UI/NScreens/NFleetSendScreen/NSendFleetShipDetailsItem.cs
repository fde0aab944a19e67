/*
 * Runs a detail panel for one ship type on the fleet-send screen. The player picks how many ships
 * of that type to send with a slider or a typed number, and sees the boosted totals for attack,
 * armor, power, cargo, speed and fuel. It also lists which unit types this ship has rapid fire
 * against or suffers rapid fire from. Activate must run first: it subscribes every handler, fills
 * the strong-against table and loads the newest matching report for the target entity. Slider,
 * input, fleet-change and report events then pass through RefreshValues and CheckPowers, which
 * read the shared _selection, _maxCount and _lastReport. Hide unsubscribes, destroys the table
 * rows and hands the edited selection back through OnClosed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Client.Base;
using Core.Utilities.Extensions;
using Core.Utilities.GameObject;
using QUATELOR;
using QUATELOR.Localization;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Sliders;
using QUATELOR.Widgets.Tables;
using SA.Shared.Logic.Modules.UserLogic.Bonuses;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World;
using GalaxyLogic = SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.Reports.Flight.Transport;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Utilities;
using UI.NSubScreens.NUnitInfoSubScreen;
using UI.NScreens.NFleetConstructionScreen.Views;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UI.NScreens.NFleetSendScreen
{
    public class NSendFleetShipDetailsItem : MonoBehaviour
    {
        /// <summary>
        /// Resource path of the row prefab that Activate and both tab handlers create under
        /// _againstNTable, one row per rapid-fire relation.
        /// </summary>
        private const string PathToPrefab = "QUATELORScreens/FleetSendScreen/Prefab_RapidFireItem";

        /// <summary>
        /// True until the first RefreshValues after Activate, so that refresh passes 0 as the
        /// animation time instead of -1; Activate sets it to true again each time the panel opens.
        /// </summary>
        private bool _firstRefresh = true;

        #region QUATELOR Elements

        [SerializeField] private NTable _againstNTable;
        [SerializeField] private NScrollView _scrollView;
        [SerializeField] private UIButton _closeButton;
        [SerializeField] private UILabel _labelShipName;

        [SerializeField] private NSliderWrapper _sliderUnitSelection;

        [SerializeField] private UILabel _attackValueLabel;
        [SerializeField] private UILabel _armorValueLabel;
        [SerializeField] private UILabel _wingPowerValueLabel;
        [SerializeField] private UILabel _cargoBayValueLabel;
        [SerializeField] private UILabel _speedValueLabel;
        [SerializeField] private UILabel _fuelConsumptionValueLabel;

        [SerializeField] private UIInput _shipsCountInput;
        [SerializeField] private UILabel _shipsMaxCount;

        [SerializeField] private NAnimatedTab _strongAgainstNAnimatedTab;
        [SerializeField] private NAnimatedTab _weakAgainstNAnimatedTab;

        [SerializeField] private NFleetShipView _shipView;
        [SerializeField] private GameObject _enemyTooPowerfulAttentionGameObject;
        [SerializeField] private UITexture _bgTexture;
        [SerializeField] private UIButton _infoButton;

        /// <summary>
        /// One animation state per stat label, each kept across refreshes and used only with its
        /// matching label in RefreshValues.
        /// </summary>
        private readonly NAnimatedData _toAttackValueLabelNAnimatedData = new NAnimatedData();
        private readonly NAnimatedData _toArmorValueLabelNAnimatedData = new NAnimatedData();
        private readonly NAnimatedData _toWingPowerValueLabelNAnimatedData = new NAnimatedData();
        private readonly NAnimatedData _toCargoBarValueLabelNAnimatedData = new NAnimatedData();
        private readonly NAnimatedData _toSpeedValueLabeNAnimatedData = new NAnimatedData();
        private readonly NAnimatedData _toFuelConsumptionValueLabelNAnimatedData = new NAnimatedData();

        #endregion

        /// <summary>
        /// Guards Subscribe and Unsubscribe so handlers are attached at most once and removed at
        /// most once, even if Activate runs again before Hide.
        /// </summary>
        private bool _subscribed;

        /// <summary>
        /// Fleet container of the user's current planet, read anew on every access; the as-cast
        /// yields null when the container is not an ObservableUnitContainer.
        /// </summary>
        private ObservableUnitContainer CurrentFleet =>
            (GameClient.Instance.User.Planets.Planet.Fleet.UnitContainer as ObservableUnitContainer);

        /// <summary>
        /// Entity the fleet is being sent to; its Id filters both the stored-report lookup and
        /// incoming reports.
        /// </summary>
        private GalaxyLogic.GalaxyEntity _target;
        /// <summary>
        /// Newest report known about _target; every reader casts it to EspionageReport and treats
        /// any other type, or null, as having no enemy data.
        /// </summary>
        private Report _lastReport;

        private UnitParams _currentShipParams;
        private int _maxUnitCount;

        private double _unitSelectionPercentage;

        public event Action<UnitParams, UnitInfo> OnClosed;

        /// <summary>
        /// Selection being edited; its Count is overwritten on every slider change, and this same
        /// reference is passed to OnClosed.
        /// </summary>
        private UnitInfo _selection;
        /// <summary>
        /// Upper bound for the slider and the typed input; starts at Activate's maxCount and moves
        /// with fleet change events for this ship type.
        /// </summary>
        private int _maxCount;

        /// <summary>
        /// Opens the panel for one ship type. Subscribe runs before Submit so the submit handler is
        /// already attached when the initial count is pushed through it into the slider. Rows are
        /// appended to _againstNTable without clearing it first, so the table relies on the
        /// previous Hide having destroyed the old rows.
        /// </summary>
        public void Activate(UnitParams unitParams, UnitInfo selection, int maxCount,
            GalaxyLogic.GalaxyEntity entity)
        {
            gameObject.SetActive(true);

            Subscribe();

            _weakAgainstNAnimatedTab.Deselect();
            _strongAgainstNAnimatedTab.Select(false);

            _currentShipParams = unitParams;
            _sliderUnitSelection.ConfigureSlider(0, maxCount, 0, maxCount);
            _selection = selection;
            _maxCount = maxCount;
            // Submit fires onSubmit, so OnShipsInputValueSumbitted clamps this count and moves the
            // slider to it.
            _shipsCountInput.value = _selection.Count.ToString();
            _shipsCountInput.Submit();
            _target = entity;
            // The report must be loaded before CheckPowers reads _lastReport on the next line.
            _lastReport = LookForReportAboutThisEntity(entity);
            CheckPowers();
            _shipView.ShowNext(unitParams.Id, false, false, UIBasicSprite.Flip.Horizontally);

            // A row is marked as present when the espionage report lists that unit type among the
            // target's ships or defence units; with no espionage report, every row is unmarked.
            var report = _lastReport as EspionageReport;
            UnitParams.RapidFire[] rapidFires = GameParams.Instance.GetRapidFiresFor(unitParams.Id);
            if (rapidFires != null && rapidFires.Length > 0)
            {
                foreach (UnitParams.RapidFire rapidFireData in rapidFires)
                {
                    var go = GameObjectUtilities.Create(PathToPrefab, _againstNTable.gameObject);
                    go.GetComponent<NTableSizeAdaptingWidgetAndPanelHelper>().Init(_againstNTable);
                    NSendFleetScreenPredictionBonusItems item =
                        go.GetComponent<NSendFleetScreenPredictionBonusItems>();
                    List<UnitParams> fleet = new List<UnitParams>();
                    if (report != null)
                    {
                        if (report.Ships != null)
                        {
                            // Each report entry is mapped to the unit definition with the same Id,
                            // and Distinct drops repeats, so a type listed twice counts once.
                            fleet.AddRange(report.Ships.Select(z =>
                                GameParams.Instance.Units.FirstOrDefault(x => x.Id == z.Id)).Distinct().ToList());
                        }

                        if (report.DefenceUnits != null)
                        {
                            fleet.AddRange(report.DefenceUnits.Select(z =>
                                GameParams.Instance.Units.FirstOrDefault(x => x.Id == z.Id)).Distinct().ToList());
                        }
                    }

                    // The final true marks a strong-against row, where the damage shown is this
                    // ship's rapid-fire entry against the listed unit.
                    item.Set(GameParams.Instance.GetUnitParams(rapidFireData.Id),
                        fleet.Any(z => z.Id == rapidFireData.Id),
                        rapidFireData.Damage, true);
                }
            }

            // New rows are laid out one frame later by WaitForNextFrame.
            StartCoroutine(WaitForNextFrame());

            _firstRefresh = true;

            _labelShipName.text = NLocaleSystem.GetString("Unit_Name_" + _currentShipParams.Id);

            _shipsMaxCount.text = $"/{maxCount}";
        }

        /// <summary>
        /// Recomputes every stat label for the current selection count with the user's bonuses,
        /// then calls CheckPowers. Attack, armor and fuel are the boosted per-ship value times the
        /// count. Cargo is the boosted capacity times the count, while speed stays the boosted
        /// per-ship value. With a count of 0, both speed and capacity short-circuit to 0.
        /// </summary>
        private void RefreshValues()
        {
            GameClientController client = GameClient.Instance;

            // 0 on the first refresh after opening and -1 on later ones; the value goes straight
            // to each Animate call.
            int time = _firstRefresh ? 0 : -1;

            _labelShipName.text = NLocaleSystem.GetString("Unit_Name_" + _currentShipParams.Id);
            _shipsMaxCount.text = $"/{_maxCount}";
            int speedWithBonus = _selection.Count == 0
                ? 0
                : client.User.Bonuses.ApplyBonusTo(_currentShipParams.Speed, BoostTypes.UnitSpeed,
                    _currentShipParams.Id);
            // For example, a capacity boosted to 5500 with 3 selected ships shows 16500 in the
            // cargo label.
            long capacity = _selection.Count == 0
                ? 0
                : client.User.Bonuses.ApplyBonusTo(_currentShipParams.Capacity, BoostTypes.UnitLoadCapacity,
                    _currentShipParams.Id);


            _toAttackValueLabelNAnimatedData.Animate(_attackValueLabel,
                client.User.Bonuses.ApplyBonusTo(_currentShipParams.Damage, BoostTypes.UnitAttack,
                    _currentShipParams.Id) * _selection.Count, time, NAnimatedData.ReductFormatLong);

            _toArmorValueLabelNAnimatedData.Animate(_armorValueLabel,
                client.User.Bonuses.ApplyBonusTo(_currentShipParams.Hp, BoostTypes.UnitDefence,
                    _currentShipParams.Id) * _selection.Count, time, NAnimatedData.ReductFormatLong);

            _toCargoBarValueLabelNAnimatedData.Animate(_cargoBayValueLabel,
                capacity * _selection.Count, time, NAnimatedData.ReductFormatLong);

            _toFuelConsumptionValueLabelNAnimatedData.Animate(_fuelConsumptionValueLabel,
                client.User.Bonuses.ApplyBonusTo(_currentShipParams.Fuel, BoostTypes.UnitFuelConsumption,
                    _currentShipParams.Id) * _selection.Count, time, NAnimatedData.ReductFormatLong);

            // Power comes from Fleet.CalculateFleetPower over the whole selection, not from a
            // per-ship value multiplied by the count.
            _toWingPowerValueLabelNAnimatedData.Animate(_wingPowerValueLabel,
                Fleet.CalculateFleetPower(_currentShipParams, _selection.Count,
                    client.User.Bonuses), time, NAnimatedData.ReductFormatLong);

            _toSpeedValueLabeNAnimatedData.Animate(_speedValueLabel,
                speedWithBonus, time, NAnimatedData.ReductFormatLong);

            // Rechecked here because myPower in CheckPowers depends on the new count.
            CheckPowers();

            if (_firstRefresh)
            {
                _firstRefresh = false;
            }
        }

        /// <summary>
        /// Attaches every handler once. The button and input lists use AddIfNotPresent, while the
        /// C# events rely on the _subscribed flag to avoid double registration.
        /// </summary>
        private void Subscribe()
        {
            if (_subscribed)
            {
                return;
            }

            _subscribed = true;

            _closeButton.onClick.AddIfNotPresent(Hide);
            _shipsCountInput.onSubmit.AddIfNotPresent(OnShipsInputValueSumbitted);
            _infoButton.onClick.AddIfNotPresent(OnInfoBtnPressed);
            CurrentFleet.UnitChangedEvent += OnUnitChangedEvent;
            _sliderUnitSelection.OnChange += OnSliderValueChanged;
            _strongAgainstNAnimatedTab.OnSwitch += StrongAgainstNAnimatedTabOnOnSwitch;
            _weakAgainstNAnimatedTab.OnSwitch += WeakAgainstNAnimatedTabOnOnSwitch;
            GameClient.Instance.ReportStore.OnReportApplied += OnNewReportApplied;
        }

        /// <summary>
        /// Detaches everything Subscribe attached and destroys all rows in _againstNTable. Each
        /// row's size helper is told to unsubscribe first, so no row handler outlives its object.
        /// Runs from Hide, which leaves the table empty for the next Activate.
        /// </summary>
        private void Unsubscribe()
        {
            if (!_subscribed)
            {
                return;
            }

            _subscribed = false;

            _closeButton.onClick.RemoveIfPresent(Hide);
            _shipsCountInput.onSubmit.RemoveIfPresent(OnShipsInputValueSumbitted);
            _infoButton.onClick.RemoveIfPresent(OnInfoBtnPressed);

            // CurrentFleet is read again here and can be null through its as-cast, so the fleet
            // handler is removed only when a container exists.
            if (CurrentFleet != null)
            {
                CurrentFleet.UnitChangedEvent -= OnUnitChangedEvent;
            }

            _sliderUnitSelection.OnChange -= OnSliderValueChanged;
            _strongAgainstNAnimatedTab.OnSwitch -= StrongAgainstNAnimatedTabOnOnSwitch;
            _weakAgainstNAnimatedTab.OnSwitch -= WeakAgainstNAnimatedTabOnOnSwitch;
            GameClient.Instance.ReportStore.OnReportApplied -= OnNewReportApplied;

            List<GameObject> childRapidFireItems = _againstNTable.transform.Cast<Transform>()
                .Select(child => child.gameObject).ToList();
            foreach (GameObject rapidFireItem in childRapidFireItems)
            {
                rapidFireItem.GetComponent<NTableSizeAdaptingWidgetAndPanelHelper>().Unsubscribe();
            }

            childRapidFireItems.ForEach(Destroy);
        }

        /// <summary>
        /// Rebuilds the table as the weak-against list: every unit type whose rapid-fire list
        /// contains the current ship. Old rows are torn down the same way as in Unsubscribe. Each
        /// row shows the damage from that unit's rapid-fire entry aimed at the current ship. When
        /// no unit targets the current ship, the table stays empty and no reposition is scheduled.
        /// </summary>
        private void WeakAgainstNAnimatedTabOnOnSwitch(int id, string group)
        {
            var report = _lastReport as EspionageReport;
            List<GameObject> childRapidFireItems = _againstNTable.transform.Cast<Transform>()
                .Select(child => child.gameObject).ToList();
            foreach (GameObject rapidFireItem in childRapidFireItems)
            {
                rapidFireItem.GetComponent<NTableSizeAdaptingWidgetAndPanelHelper>().Unsubscribe();
            }

            childRapidFireItems.ForEach(Destroy);

            List<UnitParams> listOfShipsAgainstCurrentShip = new List<UnitParams>();

            foreach (UnitParams unitParams in GameParams.Instance.Units)
            {
                UnitParams.RapidFire[] rapidFires = GameParams.Instance.GetRapidFiresFor(unitParams.Id);
                // A null rapid-fire list, or one without the current ship's Id, excludes the unit.
                if (rapidFires == null || rapidFires.All(z => z.Id != _currentShipParams.Id))
                {
                    continue;
                }

                listOfShipsAgainstCurrentShip.Add(unitParams);
            }

            if (listOfShipsAgainstCurrentShip.Count > 0)
            {
                foreach (var unitParams in listOfShipsAgainstCurrentShip)
                {
                    var go = GameObjectUtilities.Create(PathToPrefab, _againstNTable.gameObject);
                    go.GetComponent<NTableSizeAdaptingWidgetAndPanelHelper>().Init(_againstNTable);
                    NSendFleetScreenPredictionBonusItems item =
                        go.GetComponent<NSendFleetScreenPredictionBonusItems>();
                    List<UnitParams> fleet = new List<UnitParams>();
                    if (report != null)
                    {
                        if (report.Ships != null)
                        {
                            fleet.AddRange(report.Ships.Select(z =>
                                GameParams.Instance.Units.FirstOrDefault(x => x.Id == z.Id)).Distinct().ToList());
                        }

                        if (report.DefenceUnits != null)
                        {
                            fleet.AddRange(report.DefenceUnits.Select(z =>
                                    GameParams.Instance.Units.FirstOrDefault(x => x.Id == z.Id))
                                .Distinct().ToList());
                        }
                    }

                    // The final false marks a weak-against row, so the damage shown is the listed
                    // unit's rapid fire against this ship.
                    item.Set(GameParams.Instance.GetUnitParams(unitParams.Id),
                        fleet.Any(z => z.Id == unitParams.Id),
                        unitParams.RapidFires.First(z => z.Id == _currentShipParams.Id).Damage, false);
                }

                StartCoroutine(WaitForNextFrame());
            }
        }

        /// <summary>
        /// Rebuilds the table as the strong-against list, the same rows Activate builds: one per
        /// rapid-fire entry of the current ship. Unlike the weak tab, this schedules the reposition
        /// even when there are no entries, so the emptied table is laid out again.
        /// </summary>
        private void StrongAgainstNAnimatedTabOnOnSwitch(int id, string group)
        {
            var report = _lastReport as EspionageReport;
            List<GameObject> childRapidFireItems = _againstNTable.transform.Cast<Transform>()
                .Select(child => child.gameObject).ToList();
            foreach (GameObject rapidFireItem in childRapidFireItems)
            {
                rapidFireItem.GetComponent<NTableSizeAdaptingWidgetAndPanelHelper>().Unsubscribe();
            }

            childRapidFireItems.ForEach(Destroy);

            UnitParams.RapidFire[] rapidFires = GameParams.Instance.GetRapidFiresFor(_currentShipParams.Id);
            if (rapidFires != null && rapidFires.Length > 0)
            {
                foreach (UnitParams.RapidFire rapidFireData in rapidFires)
                {
                    var go = GameObjectUtilities.Create(PathToPrefab, _againstNTable.gameObject);
                    go.GetComponent<NTableSizeAdaptingWidgetAndPanelHelper>().Init(_againstNTable);
                    NSendFleetScreenPredictionBonusItems item = go.GetComponent<NSendFleetScreenPredictionBonusItems>();
                    List<UnitParams> fleet = new List<UnitParams>();
                    if (report != null)
                    {
                        if (report.Ships != null)
                        {
                            fleet.AddRange(report.Ships.Select(z =>
                                GameParams.Instance.Units.FirstOrDefault(x => x.Id == z.Id)).Distinct().ToList());
                        }

                        if (report.DefenceUnits != null)
                        {
                            fleet.AddRange(report.DefenceUnits.Select(z =>
                                GameParams.Instance.Units.FirstOrDefault(x => x.Id == z.Id)).Distinct().ToList());
                        }
                    }

                    item.Set(GameParams.Instance.GetUnitParams(rapidFireData.Id),
                        fleet.Any(z => z.Id == rapidFireData.Id),
                        rapidFireData.Damage, true);
                }
            }

            StartCoroutine(WaitForNextFrame());
        }

        /// <summary>
        /// Reacts only to changes of the current ship type. args.Count is added to _maxCount, so a
        /// negative count lowers the maximum; for example, 10 available and a change of -4 leaves
        /// 6.
        /// </summary>
        private void OnUnitChangedEvent(ObservableUnitContainer.UnitChangedEventArgs args)
        {
            if (args.UnitParams.Id != _currentShipParams.Id)
            {
                return;
            }

            _maxCount = _maxCount + args.Count;

            OnMaxUnitCountChanged();
        }

        public void Close()
        {
            Hide();
        }

        /// <summary>
        /// Accepts only flight reports that are neither transport nor battle reports and whose
        /// defender is _target. It replaces _lastReport, updates each row's in-report state from
        /// the report's Ships list, and reruns CheckPowers. Children without the bonus item
        /// component are skipped.
        /// </summary>
        private void OnNewReportApplied(Report report)
        {
            if (!(report is FlightReport flightReport) || report is TransportReport ||
                report is BattleReport || flightReport.GetDefenderInfo().Id != _target.Id)
            {
                return;
            }

            _lastReport = report;

            foreach (Transform child in _againstNTable.GetChildList())
            {
                NSendFleetScreenPredictionBonusItems bonusItemScript =
                    child.GetComponent<NSendFleetScreenPredictionBonusItems>();

                if (bonusItemScript == null)
                {
                    continue;
                }

                EspionageReport espionageReport = (EspionageReport)report;
                bonusItemScript.UpdateIsInReportState(espionageReport.Ships != null &&
                    espionageReport.Ships.Any(z => z.Id == bonusItemScript.Params.Id));
            }

            CheckPowers();
        }

        /// <summary>
        /// Waits one frame before refreshing the scroll view and repositioning the table. Unity
        /// removes destroyed objects only after the current frame, so repositioning at once would
        /// still count the old rows.
        /// </summary>
        private IEnumerator WaitForNextFrame()
        {
            yield return null;
            _scrollView.OnContentRefreshed(null);
            _againstNTable.Reposition();
        }

        /// <summary>
        /// Shared by the close button, Close and a zero maximum. Unsubscribe runs first, so the
        /// rows are destroyed and no fleet or report events reach the panel once it is hidden.
        /// OnClosed then receives the ship type and the edited selection.
        /// </summary>
        private void Hide()
        {
            Unsubscribe();
            gameObject.SetActive(false);
            OnClosed.SafeInvoke(_currentShipParams, _selection);
        }

        /// <summary>
        /// Central point where a count takes effect: it writes _selection.Count, keeps the slider
        /// and the input text in step, and refreshes the stats.
        /// </summary>
        private void OnSliderValueChanged(int value)
        {
            _selection.Count = value;
            _sliderUnitSelection.CurrentValue = value;
            _shipsCountInput.value = value.ToString();
            RefreshValues();
        }

        /// <summary>
        /// Input that does not parse as an int is ignored. Otherwise the value is clamped to
        /// 0.._maxCount before it reaches the slider; for example, 250 with a maximum of 120
        /// becomes 120, and -5 becomes 0.
        /// </summary>
        private void OnShipsInputValueSumbitted()
        {
            if (!int.TryParse(_shipsCountInput.value, out int inputValue))
            {
                return;
            }

            _shipsCountInput.RemoveFocus();
            inputValue = inputValue < 0 ? 0 : inputValue;
            inputValue = inputValue > _maxCount ? _maxCount : inputValue;
            _sliderUnitSelection.CurrentValue = inputValue;
        }

        private void OnInfoBtnPressed()
        {
            QUATELORSystem.Instance.ShowScreen(ScreenType.UnitInfo, new SSParamsUnitInfo(_currentShipParams));
        }

        /// <summary>
        /// Reconfigures the slider for the new _maxCount and keeps the current value when it still
        /// fits; otherwise the selection drops to 1. For example, a selection of 8 with a new
        /// maximum of 5 becomes 1, while 3 stays 3. A maximum of 0 hides the panel.
        /// </summary>
        private void OnMaxUnitCountChanged()
        {
            if (_maxCount == 0)
            {
                Hide();
            }

            int currentSelection = _sliderUnitSelection.CurrentValue;
            if (_maxCount < currentSelection)
            {
                currentSelection = 1;
            }

            _sliderUnitSelection.ConfigureSlider(0, _maxCount, 0, _maxCount, currentSelection);
        }

        /// <summary>
        /// Returns the newest stored report of type Battle whose defender matches the entity,
        /// ordered by TimeCreatedUTC, or null when there is none.
        /// </summary>
        private Report LookForReportAboutThisEntity(GalaxyLogic.GalaxyEntity entity)
        {
            IEnumerable<Report> filtered = GameClient.Instance.ReportStore.Reports.Where(z =>
                z.Type == Report.ReportType.Battle && ((FlightReport)z).GetDefenderInfo().Id == entity.Id);
            Report report = filtered.OrderByDescending(z => z.TimeCreatedUTC).FirstOrDefault();
            return report;
        }

        /// <summary>
        /// Decides whether to show the enemy-too-powerful warning. Enemy power is summed over unit
        /// types that have rapid fire against the current ship and appear in the espionage report's
        /// ships or defence units; each adds its Damage times the reported Value. The warning shows
        /// when this total exceeds 30% of the selected fleet's power. For example, 4 reported units
        /// with Damage 50 give 200; against a fleet power of 600 the threshold is 180, so the
        /// warning shows.
        /// </summary>
        private void CheckPowers()
        {
            var report = (_lastReport as EspionageReport);
            List<EntityInfo> shipsInReport = null;
            List<UnitParams> listOfWeakAgainst = new List<UnitParams>();

            List<UnitParams> allUnits = GameParams.Instance.Units;
            BonusesModule bonusesModule = GameClient.Instance.User.Bonuses;
            long enemyPower = 0;
            long myPower = 0;

            allUnits.ForEach(unit =>
            {
                UnitParams.RapidFire[] rapidFires = GameParams.Instance.GetRapidFiresFor(unit.Id);
                if (rapidFires != null && rapidFires.Any(z => z.Id == _currentShipParams.Id))
                {
                    listOfWeakAgainst.Add(unit);
                    return;
                }
            });

            // Without an espionage report, shipsInReport stays null and enemyPower stays 0.
            if (report != null)
            {
                shipsInReport = report.Ships != null ? report.Ships.ToList() : new List<EntityInfo>();
                if (report.DefenceUnits != null)
                {
                    shipsInReport.AddRange(report.DefenceUnits);
                }
            }

            if (shipsInReport != null)
            {
                listOfWeakAgainst.ForEach(unitParams =>
                {
                    if (shipsInReport != null && shipsInReport.Any(z => z.Id == unitParams.Id))
                    {
                        EntityInfo entityInfo = shipsInReport.FirstOrDefault(z => z.Id == unitParams.Id);
                        if (entityInfo != null)
                        {
                            enemyPower += (unitParams.Damage * entityInfo.Value);
                        }
                    }
                });
            }

            // The selected count feeds myPower, so a smaller selection lowers the threshold and
            // can turn the warning on.
            myPower += Fleet.CalculateFleetPower(_currentShipParams, _selection.Count, bonusesModule);

            _enemyTooPowerfulAttentionGameObject.SetActive(enemyPower > (myPower * 0.3f));
        }
    }
}
