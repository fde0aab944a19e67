/*
 * Shows the predicted loss percentage for sending the selected fleet against one target, based on
 * the newest espionage report about it. It also sends spy flights and animates their progress.
 * Activate loads that report, subscribes to report, flight, fleet-selection and buff events, and
 * starts a background prediction manager plus a coroutine that polls it. PredictBattle pushes data
 * to the manager, and the poller turns each returned battle report into a percentage whose change
 * handler updates the label and loss tier. While an outgoing spy flight targets the planet,
 * prediction updates are skipped; Deactivate undoes Activate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Client.Base;
using Client.Helpers;
using Core;
using Core.ErrorHandling;
using Core.Utilities.Extensions;
using Core.Utilities.Other;
using Core.Utilities.Other.Threading;
using QUATELOR.Common;
using QUATELOR.Common.Helpers;
using QUATELOR.Localization;
using QUATELOR.Popups;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Buttons;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.UserLogic;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;
using UI.NScreens.NMccScreen.Model;
using UnityEngine;
using static VSM_Espionage;
using static VSM_HasData;
using Core.ErrorHandling;

namespace UI.NScreens
{
    public sealed class SendFleetPredictionWidget : MonoBehaviour
    {
        [SerializeField] private UILabel _lossPercentageLabel;
        [SerializeField] private NLocalizedButton _viewReportButton;
        [SerializeField] private NLocalizedBuyButton _sendSpyButton;
        [SerializeField] private NProgressBar _flyingSpyProgressBar;
        [SerializeField] private EnemyFleetWidget _enemyFleetWidget;
        [SerializeField] private PredictionViewStateController _viewController;

        public NLocalizedBuyButton SendSpyButton => _sendSpyButton;

        private const string EspionageLocaleKey = "mapobjectpopup_spy";

        private GalaxyEntity _enemyPlanet;
        private NFleetSendScreen.ISendFleetScreen _fleetScreen;
        private SendFleetModel _model;
        private BattlePredictionThreadedManager _predictionCalculator;
        /// <summary>
        /// Kept so Deactivate can stop exactly the polling coroutine that Activate started.
        /// </summary>
        private IEnumerator _updatePredictionResultsCoroutine;

        #region LogicFields
        /// <summary>
        /// True while an outgoing espionage flight from the home planet targets this planet. It
        /// makes UpdatePrediction and Update return early and keeps every UpdateFlightValue loop
        /// running; clearing it ends those loops on their next check.
        /// </summary>
        private bool _isSpyingInProgress;
        /// <summary>
        /// Created in Awake; assigning null resets _currentPrediction to 0 through its change
        /// callback.
        /// </summary>
        private NotifyObject<Report> _lastReport;
        /// <summary>
        /// Loss percentage shown to the player; its change callback from Awake rewrites the label
        /// and the loss tier.
        /// </summary>
        private NotifyInt _currentPrediction;
        private FlightsEventsMonitor _eventsMonitor; 
        
        /// <summary>
        /// Unit highlighted in the enemy fleet widget, reapplied after a new report rebuilds that
        /// widget.
        /// </summary>
        private UnitParams _selectedUnit;

        /// <summary>
        /// Newest battle report against the target, set as a side effect of
        /// LookForReportAboutThisEntity; OnViewReportButtonPressed compares its age with the
        /// espionage report.
        /// </summary>
        private BattleReport _lastBattleReport;

        #endregion
        #region PublicInterface

        /// <summary>
        /// A null target is logged silently and the method returns before subscribing, which leaves
        /// _model unset; Unsubscribe guards for that case. Calling Activate again without
        /// Deactivate adds the C# event handlers a second time.
        /// </summary>
        public void Activate(NFleetSendScreen.ISendFleetScreen fleetScreen, SendFleetModel model)
        {
            if (model.Target == null)
            {
                GameError.Silent(GameErrorType.Excp, "Null entity passed to prediction widget");
                return;
            }

            _viewController.SetTarget(model.Target);
            _enemyPlanet = model.Target;
            _fleetScreen = fleetScreen;
            _model = model;
            _lastReport.Value = LookForReportAboutThisEntity(model.Target);
            // Drops any highlight left over from an earlier activation.
            _selectedUnit = null;

            // Reset here, then set again below if a matching spy flight is already in the air.
            _isSpyingInProgress = false;

            Subscribe();

            _enemyFleetWidget.Setup(_lastReport.Value, _model);

            var spyFlight = GetCurrentSpyFlight();
            if (spyFlight != null)
            {
                // Passing true makes the view switch to the Spying state without a transition.
                SetPredictionStateToSpyingInProgress(spyFlight, true);
            }

            // StartCoroutine runs the loop up to its first yield at once, and the loop checks
            // IsRunning. So the manager is created only when absent and Run is called before the
            // coroutine starts.
            _updatePredictionResultsCoroutine = UpdatePredictionResults();
            ObjectExtensions.LazyCreate(ref _predictionCalculator, () => new BattlePredictionThreadedManager());
            _predictionCalculator.Run();
            StartCoroutine(_updatePredictionResultsCoroutine);

            // Returns early when the spy flight above set the spying flag; otherwise it picks the
            // report state and may start a prediction.
            UpdatePrediction(true);
        }

        /// <summary>
        /// Nulling the manager makes the polling loop condition false and makes the next Activate
        /// create a fresh manager through LazyCreate.
        /// </summary>
        public void Deactivate()
        {
            Unsubscribe();
            _enemyFleetWidget.Deactivate();

            if (_predictionCalculator != null)
            {
                _predictionCalculator.Stop();
                _predictionCalculator = null;
            }

            if (_updatePredictionResultsCoroutine != null)
            {
                StopCoroutine(_updatePredictionResultsCoroutine);
            }

            _updatePredictionResultsCoroutine = null;
        }

        #endregion


        #region Subscription

        /// <summary>
        /// Button handlers use AddIfNotPresent, but the events use plain +=, so each Subscribe
        /// needs a matching Unsubscribe. The flight-added and flight-to-home events bind to
        /// different overloads of SetPredictionStateToSpyingInProgress, chosen by delegate
        /// signature.
        /// </summary>
        private void Subscribe()
        {
            _sendSpyButton.onClick.AddIfNotPresent(OnSendSpyButtonPressed);
            _viewReportButton.onClick.AddIfNotPresent(OnViewReportButtonPressed);

            var currentUser = GameClient.Instance;
            currentUser.ReportStore.OnReportApplied += OnNewReportApplied;
            currentUser.User.Flights.OnFlightAdded += SetPredictionStateToSpyingInProgress;
            currentUser.LogicContext.GlobalMapWarnings.FlightToHomeStartEvent += SetPredictionStateToSpyingInProgress;

            _model.FleetSelectionChanged += UpdatePrediction;
            // A new monitor is made on every Subscribe, and Unsubscribe deactivates only the one
            // stored here.
            _eventsMonitor = new FlightsEventsMonitor();
            _eventsMonitor.Activate();
            _eventsMonitor.OnUserFlightsChanged += UpdateFlightStatus;
            GameClient.Instance.User.Context.BuffWarnings.BuffDoneEvent += OnBuffDone;
        }

        /// <summary>
        /// The null checks cover a Deactivate that follows an Activate which returned early on a
        /// null target, where _model and _eventsMonitor were never assigned.
        /// </summary>
        private void Unsubscribe()
        {
            _sendSpyButton.onClick.RemoveIfPresent(OnSendSpyButtonPressed);
            _viewReportButton.onClick.RemoveIfPresent(OnViewReportButtonPressed);

            var currentUser = GameClient.Instance;
            currentUser.ReportStore.OnReportApplied -= OnNewReportApplied;
            currentUser.User.Flights.OnFlightAdded -= SetPredictionStateToSpyingInProgress;
            currentUser.LogicContext.GlobalMapWarnings.FlightToHomeStartEvent -= SetPredictionStateToSpyingInProgress;

            if (_model != null)
            {
                _model.FleetSelectionChanged -= UpdatePrediction;
            }

            if (_eventsMonitor != null)
            {
                _eventsMonitor.OnUserFlightsChanged -= UpdateFlightStatus;
                _eventsMonitor.Deactivate();
            }

            GameClient.Instance.User.Context.BuffWarnings.BuffDoneEvent -= OnBuffDone;
        }

        #endregion

        #region Actions

        /// <summary>
        /// When resources are short, the purchase flow opens instead of a flight. After a send, the
        /// Spying state is set later by the flight-added event, not here.
        /// </summary>
        public void OnSendSpyButtonPressed()
        {
            if (!UserHelper.IsEnoughResourcesToSpy(_enemyPlanet.Id))
            {
                UserHelper.BuyResourcesForEspionage(_enemyPlanet.Id);
                return;
            }

            _viewController.SetLosses(VSM_Prediction_Losses.Normal);
            GameClient.Instance.FlightsSender.SendEspionagePlainFlight(GameClient.Instance.User.HomePlanetId, _enemyPlanet.Id);
        }

        /// <summary>
        /// Opens the espionage report unless a strictly newer battle report exists; equal
        /// timestamps favour espionage. _lastReport.Value may be the merged copy built in
        /// LookForReportAboutThisEntity.
        /// </summary>
        public void OnViewReportButtonPressed()
        {
            if (_lastReport.Value == null)
            {
                return;
            }

            var showEspionage = (_lastBattleReport == null || _lastReport.Value.TimeCreatedUTC.CompareTo(_lastBattleReport.TimeCreatedUTC) >= 0);  
            MainApplication.Instance.QUATELORSystem.ShowScreen(ScreenType.Report,
                new NReportScreen.NReportScreenParameters(-1, showEspionage ? _lastReport.Value : _lastBattleReport, false));
        }

        /// <summary>
        /// Accepts only espionage reports whose defender id equals this planet's id; every other
        /// report is ignored.
        /// </summary>
        public void OnNewReportApplied(Report report)
        {
            if (!(report is EspionageReport) || ((EspionageReport) report).GetDefenderInfo().Id != _enemyPlanet.Id)
            {
                return;
            }

            // The applied report is stored as is, without merging survivors from
            // _lastBattleReport.
            _lastReport.Value = report;
            _viewController.SetState(VSM_Espionage_State.New, false);
            // Clearing the flag ends any progress coroutine and lets later prediction updates run
            // again.
            _isSpyingInProgress = false;
            
            
            if (_fleetScreen != null && _model.HasSelectedUnits)
            {
                PredictBattle();
            }
            else
            {
                _viewController.SetLosses(VSM_Prediction_Losses.Normal);
                _currentPrediction.Value = 0;
            }
            
            _enemyFleetWidget.Setup(_lastReport.Value, _model);
            // Setup rebuilds the enemy widget, so the current highlight is applied again.
            _enemyFleetWidget.SetSelectedUnit(_selectedUnit);
        }

        /// <summary>
        /// Shows the given report without the background manager. The enemy widget gets a fresh
        /// SendFleetModel, but SetDataFromReport still checks the field _model. If that model has
        /// selected units, report must be a BattleReport.
        /// </summary>
        public void SetDataFromFakeReport(Report report, List<UnitInfo> fakeEnemyUnits)
        {
            _isSpyingInProgress = false;
            _viewController.SetState(VSM_Espionage_State.New, false);
            _enemyFleetWidget.Setup(report, new SendFleetModel());
            SetDataFromReport(report);
        }

        /// <summary>
        /// Snapshot of the current report and percentage for the fleet screen.
        /// </summary>
        public NFleetSendScreen.PredictionData GetPredictionData()
        {
            return new NFleetSendScreen.PredictionData(_lastReport.Value, _currentPrediction.Value);
        }

        /// <summary>
        /// Marks spying and animates the progress bar over the given interval until something
        /// clears _isSpyingInProgress.
        /// </summary>
        public void UpdateFakeFlightValue(DateTime timeFlightStarted, DateTime timeFlightEnded)
        {
            _isSpyingInProgress = true;
            _viewController.SetState(VSM_Espionage_State.Spying, false);
            StartCoroutine(UpdateFlightValue(timeFlightStarted, timeFlightEnded));
        }

        #endregion

        #region View

        public void SetSelectedUnit(UnitParams unitParams)
        {
            _selectedUnit = unitParams;
            UpdateSelectedUnit();
        }
        
        private void UpdateSelectedUnit()
        {
            _enemyFleetWidget.SetSelectedUnit(_selectedUnit);
        }

        /// <summary>
        /// Only ever clears the flag. On each monitor change, spying continues only while a
        /// matching flight still passes GetEspionageStatus.
        /// </summary>
        private void UpdateFlightStatus()
        {
            if (_isSpyingInProgress)
            {
                var espionageFlight = GetCurrentSpyFlight();
                _isSpyingInProgress = espionageFlight != null && GetEspionageStatus(espionageFlight);
            }
        }

        /// <summary>
        /// Returns the first flight to this planet with the espionage mission, whatever its home
        /// planet or status; callers filter it through GetEspionageStatus.
        /// </summary>
        private IFlight GetCurrentSpyFlight()
        {
            var logicFlight = GameClient.Instance.User.Flights.Flights;
            var spyFlights = logicFlight.FirstOrDefault(flight =>
                    flight.TargetPlanetId == _enemyPlanet.Id && flight.Mission == FlightMissionType.GeneralEspionage);
            return spyFlights;
        }

        /// <summary>
        /// Efficiency is read as a percentage of the attacker kept, so efficiency 85 gives a
        /// predicted loss of 15. With no selected units, the tier is Normal and the value is 0.
        /// </summary>
        private void SetDataFromReport(Report report)
        {
            if (!_model.HasSelectedUnits)
            {
                _viewController.SetLosses(VSM_Prediction_Losses.Normal);
                _currentPrediction.Value = 0;
                return;
            }

            // Any report that is not a BattleReport throws here. When called from
            // UpdatePredictionResults, its catch logs the error and closes the fleet screen.
            var battleReport = (BattleReport)report;

            var attackerEngagement = battleReport.Attacker.Efficiency;
            var result = 100 - attackerEngagement;
            _currentPrediction.Value = result;
        }

        #endregion

        #region PredictionActions

        /// <summary>
        /// Parameterless overload whose shape fits FleetSelectionChanged and
        /// SafeInvokers.NonTutorialAction.
        /// </summary>
        private void UpdatePrediction()
        {
            UpdatePrediction(false);
        }
        
        /// <summary>
        /// A report younger than two hours is New, an older one is Old, and no report is Expired.
        /// Example: a report made at 10:00 is New at 11:30 because 12:00 &gt; 11:30, and Old at
        /// exactly 12:00.
        /// </summary>
        private void UpdatePrediction(bool instant)
        {
            if (_isSpyingInProgress)
            {
                return;
            }

            VSM_Espionage_State reportState = VSM_Espionage_State.Expired;
            if (_lastReport.Value == null)
            {
                reportState = VSM_Espionage_State.Expired;
            }
            else if(_lastReport.Value.TimeCreatedUTC.AddHours(2) > SharedTime.Instance.Now)
            {
                reportState = VSM_Espionage_State.New;
            }
            else
            {
                reportState = VSM_Espionage_State.Old;
            }

            _viewController.SetState(reportState, instant);

            // Only an espionage report can start a prediction; a null report falls to the else
            // branch and sets the Normal tier.
            if (_lastReport.Value is EspionageReport)
            {
                if (_fleetScreen != null && _model.HasSelectedUnits)
                {
                    PredictBattle();
                }
                else
                {
                    _currentPrediction.Value = 0;
                }
            }
            else
            {
                _viewController.SetLosses(VSM_Prediction_Losses.Normal);
            }

        }

        /// <summary>
        /// Overload whose shape matches Flights.OnFlightAdded.
        /// </summary>
        private void SetPredictionStateToSpyingInProgress(IFlight flight)
        {
            SetPredictionStateToSpyingInProgress(flight, false);
        }

        /// <summary>
        /// The flag takes the result for this one flight. Every qualifying call starts another
        /// progress coroutine, and all of them stop together once the flag clears.
        /// </summary>
        private void SetPredictionStateToSpyingInProgress(IFlight flight, bool instant)
        {
            _isSpyingInProgress = GetEspionageStatus(flight);

            if (!_isSpyingInProgress)
            {
                return;
            }

            _viewController.SetState(VSM_Espionage_State.Spying, instant);
            StartCoroutine(UpdateFlightValue(flight.TimeFlightStarted, flight.TimeFlightEnded));
        }

        /// <summary>
        /// Also used by UpdateFlightStatus to decide whether spying continues.
        /// </summary>
        private bool GetEspionageStatus(IFlight flight)
        {
            // if it's a fake flight, it's not an espionage status
            if (flight.Fake) return false;
            // if the mission type isn't Espionage, then can't do report 
            if (flight.Mission != FlightMissionType.GeneralEspionage) return false;
            // if our home planet isn't the same of the mother-fleet home planet then can't trigger anything 
            if (flight.HomePlanetId != GameClient.Instance.User.HomePlanetId) return false;
            // if our target isn't the same of current then can't trigger anything 
            if (flight.TargetPlanetId != _enemyPlanet.Id) return false;
            // finally the spying is in progress only while the flight is outgoing
            return flight.Status == FlightStatusType.ToTarget;
        }

        /// <summary>
        /// Handles the flight-to-home event. It clears the flag only for a flight in Done status
        /// and does not check the flight's target.
        /// </summary>
        private void SetPredictionStateToSpyingInProgress(SA.Shared.Logic.Modules.UserLogic.User user, SA.Shared.Logic.Modules.UserLogic.Flights.Flight flight)
        {
            if (flight.Status == FlightStatusType.Done)
            {
                _isSpyingInProgress = false;
            }
        }

        /// <summary>
        /// Progress is elapsed time over total time. Example: start 10:00:00, end 10:10:00, now
        /// 10:04:00 gives 240000 / 600000 = 0.4, with six minutes left shown. The loop polls every
        /// 0.01 s.
        /// </summary>
        private IEnumerator UpdateFlightValue(DateTime timeFlightStarted, DateTime timeFlightEnded)
        {
            while (_isSpyingInProgress)
            {
                var timeNow = SharedTime.Instance.Now;

                var timeElapsed = (timeNow - timeFlightStarted).TotalMilliseconds;
                var timeFromStartToEnd = (timeFlightEnded - timeFlightStarted).TotalMilliseconds;

                var normalizedVal = timeElapsed / timeFromStartToEnd;

                _flyingSpyProgressBar.AnimateValueTo(TimeFormatHelper.ApplyFormatTime(timeFlightEnded - timeNow), (float)normalizedVal);

                yield return new WaitForSeconds(0.01f);
            }
        }
        #endregion

        #region Prediction

        /// <summary>
        /// Sends the latest report (null when it is not an EspionageReport), the home planet and
        /// the selected units to the manager. The result comes back asynchronously through
        /// UpdatePredictionResults; an exception is logged and leaves the shown percentage
        /// unchanged.
        /// </summary>
        private void PredictBattle()
        {
            try
            {
                var report = _lastReport.Value as EspionageReport;

                var attacker = GameClient.Instance.User.HomePlanetId;
                var attackerUnits = _model.SelectedUnits;
                _predictionCalculator.UpdateData(report, attacker, attackerUnits);
            }
            catch (Exception e)
            {
                GameError.Silent(GameErrorType.Excp, "Predict Battle error", $"Error predicting battle {e}");
            }
        }

        /// <summary>
        /// Polls the manager every 0.01 s until it is nulled or stops running. A Halt closes the
        /// fleet screen and, when it carries data, shows a localized popup built from that data.
        /// Any exception logs, closes the screen and ends polling until the next Activate.
        /// </summary>
        private IEnumerator UpdatePredictionResults()
        {
            while (_predictionCalculator != null && _predictionCalculator.IsRunning)
            {
                try
                {
                    var result = _predictionCalculator.PopResult();
                    if (result != null)
                    {
                        SetDataFromReport(result as Report);
                    }

                    if (_predictionCalculator.Halt != null)
                    {

                        if (_fleetScreen != null)
                        {
                            _fleetScreen.Close();
                        }

                        if (_predictionCalculator.Halt.Data != null)
                        {                        
                            MainApplication.Instance.UIPopupSystem.CreateBlueInfoPopup(
                                string.Format(NLocaleSystem.GetString("sendfleetscreen_targetlost"), _predictionCalculator.Halt.Data));
                        }
                        // Cleared so the same halt is not handled again on the next pass.
                        _predictionCalculator.Halt = null;
                    }
                }
                catch (Exception e)
                {
                    GameError.Silent(GameErrorType.Excp, "UpdatePredictionResults Excp", e.ToString());
                    SafeInvokers.Safe(() =>
                    {
                        if (_fleetScreen != null)
                        {
                            _fleetScreen.Close();
                        }
                    });
                    break;
                }

                yield return new WaitForSeconds(0.01f);
            }
        }

        /// <summary>
        /// Tiers: up to 20 is Good, 21 to 60 is Bad, above 60 is Worst. Example: 45 gives Bad and
        /// 61 gives Worst. It runs from the _currentPrediction change handler set in Awake.
        /// </summary>
        private void ValidateGUI()
        {
            var state = VSM_Prediction_Losses.Good;
            if (_currentPrediction.Value > 20)
            {
                state = VSM_Prediction_Losses.Bad;
            }
           
            if (_currentPrediction.Value > 60)
            {
                state = VSM_Prediction_Losses.Worst;
            }
            _viewController.SetLosses(state);
        }

        /// <summary>
        /// Takes the newest espionage report matching both the planet id and its report entity id.
        /// For an NPC, the battle report must match the same ids; for a player, any battle report
        /// against that user counts. Returns null when no espionage report exists, even if a battle
        /// report does.
        /// </summary>
        private Report LookForReportAboutThisEntity(GalaxyEntity entity)
        {
            var espionageReport = GameClient.Instance.ReportStore.Reports.OfType<EspionageReport>()
                .Where( z => z.GetDefenderInfo().Id == entity.Id && z.OpponentParticipant.ReportEntityId == entity.ReportEntityId)
                .OrderByDescending(z => z.TimeCreatedUTC).FirstOrDefault();

            if (entity.IsNpc)
            {
                _lastBattleReport = GameClient.Instance.ReportStore.Reports.OfType<BattleReport>()
                    .Where(z => z.GetDefenderInfo().Id == entity.Id && z.Defender.ReportEntityId == entity.ReportEntityId)
                    .OrderByDescending(z => z.TimeCreatedUTC).FirstOrDefault();
            }
            else
            {
                _lastBattleReport = GameClient.Instance.ReportStore.Reports.OfType<BattleReport>()
                    .Where(bR => bR.Defender.UserId == entity.UserId)
                    .OrderByDescending(z => z.TimeCreatedUTC).ToList().FirstOrDefault();
            }
            
            // With no battle report, the copy carries every listed field from the espionage report
            // unchanged.
            if (espionageReport != null && _lastBattleReport == null)
            {
                var espionageReportFake = new EspionageReport
                {
                    Id = espionageReport.Id,
                    InitiatorParticipant = espionageReport.InitiatorParticipant,
                    OpponentParticipant = espionageReport.OpponentParticipant,
                    Resources = espionageReport.Resources,
                    BackupFleets = espionageReport.BackupFleets,
                    Boosts = espionageReport.Boosts,
                    Buildings = espionageReport.Buildings,
                    DefenceUnits = espionageReport.DefenceUnits,
                    DefenseUnitsCount = espionageReport.DefenseUnitsCount,
                    Success = espionageReport.Success,
                    Technologies = espionageReport.Technologies,
                    ShipUnitsCount = espionageReport.ShipUnitsCount,
                    FlightId = espionageReport.FlightId,
                    Ships = espionageReport.Ships,
                    ShipsInBunkerCount = espionageReport.ShipsInBunkerCount,
                    TimeCreatedUTC = espionageReport.TimeCreatedUTC
                };
                return espionageReportFake;
            }

            if (espionageReport != null && _lastBattleReport != null)
            {
                // When the battle is newer, Ships and DefenceUnits are replaced by the defender's
                // survivors from that battle; equal times keep the espionage data.
                var isEspionageReport = espionageReport.TimeCreatedUTC.CompareTo(_lastBattleReport.TimeCreatedUTC) >= 0;
                var espionageReportFake = new EspionageReport
                {
                    Id = espionageReport.Id,
                    InitiatorParticipant = espionageReport.InitiatorParticipant,
                    OpponentParticipant = espionageReport.OpponentParticipant,
                    Resources = espionageReport.Resources,
                    BackupFleets = espionageReport.BackupFleets,
                    Boosts = espionageReport.Boosts,
                    Buildings = espionageReport.Buildings,
                    DefenceUnits = isEspionageReport ? espionageReport.DefenceUnits : GetUnits(_lastBattleReport, true),
                    DefenseUnitsCount = espionageReport.DefenseUnitsCount,
                    Success = espionageReport.Success,
                    Technologies = espionageReport.Technologies,
                    ShipUnitsCount = espionageReport.ShipUnitsCount,
                    FlightId = espionageReport.FlightId,
                    Ships = isEspionageReport ? espionageReport.Ships : GetUnits(_lastBattleReport, false),
                    ShipsInBunkerCount = espionageReport.ShipsInBunkerCount,
                    TimeCreatedUTC = espionageReport.TimeCreatedUTC
                };
                return espionageReportFake;
            }

            return null;
        }

        /// <summary>
        /// Survivors are start counts minus the dead entry with the same Id; a null DeadUnits list
        /// counts as none dead. Example: 10 started and 4 died gives 6. Units with nothing left are
        /// dropped, and IsDefenceUnit decides whether a unit goes to the defence list or the ship
        /// list.
        /// </summary>
        private List<EntityInfo> GetUnits(BattleReport report, bool needDefenceUnits = false)
        {
            var units = new List<EntityInfo>();
            report.Defender.StartUnits.ForEach(unit =>
                {
                    var deadUnit = report.Defender.DeadUnits?.FirstOrDefault(dead => dead.Id == unit.Id);
                    if (deadUnit == null)
                    {
                        if (unit.Count > 0)
                        {
                            if (needDefenceUnits)
                            {
                                if (UserPlanetHelper.IsDefenceUnit(unit.Id))
                                {
                                    units.Add(new EntityInfo { Id = unit.Id, Value = unit.Count });
                                }
                            }
                            else
                            {
                                if (!UserPlanetHelper.IsDefenceUnit(unit.Id))
                                {
                                    units.Add(new EntityInfo { Id = unit.Id, Value = unit.Count });
                                }
                            }
                        }
                    }
                    else
                    {
                        if (deadUnit.Count > 0 && (unit.Count - deadUnit.Count) > 0)
                        {
                            if (needDefenceUnits)
                            {
                                if (UserPlanetHelper.IsDefenceUnit(deadUnit.Id))
                                {
                                    units.Add(new EntityInfo { Id = unit.Id, Value = unit.Count - deadUnit.Count });
                                }
                            }
                            else
                            {
                                if (!UserPlanetHelper.IsDefenceUnit(deadUnit.Id))
                                {
                                    units.Add(new EntityInfo { Id = unit.Id, Value = unit.Count - deadUnit.Count });
                                }
                            }
                        }
                    }
                }
            );
            return units;
        }
        
        #endregion

        #region Utils

        /// <summary>
        /// Cost to spy on the target; Update reads only its AM part for the button.
        /// </summary>
        private SA.Shared.Logic.Storable.UserLogic.Resources GetSpyCost()
        {
            return GameClient.Instance.User.Flights.GetEspionageCost(_enemyPlanet.Id);
        }

        #endregion

        #region Buffs


        /// <summary>
        /// When a buff ends, the prediction is recomputed through NonTutorialAction.
        /// </summary>
        private void OnBuffDone(Buff obj)
        {
            SafeInvokers.NonTutorialAction(UpdatePrediction);
        }

        #endregion

        #region MonoBehaviour



        /// <summary>
        /// Both notifiers must exist before Activate writes to them. The _currentPrediction handler
        /// reads _model, which Activate assigns; _lastReport's handler refers to
        /// _currentPrediction, which exists by the time it first runs.
        /// </summary>
        private void Awake()
        {
            _lastReport = new NotifyObject<Report>(null, (previous, current) =>
            {
                if (current == null)
                {
                    _currentPrediction.Value = 0;
                }
            });

            _currentPrediction = new NotifyInt(0, (previous, current) =>
            {
                // Shows "- " instead of a percentage when no units are selected.
                _lossPercentageLabel.text = _model.HasSelectedUnits ? $"{current}%" : "- ";
                ValidateGUI();
            });
        }

        /// <summary>
        /// Refreshes the spy button's cost and affordability every frame, except while spying or
        /// before Activate sets a target.
        /// </summary>
        private void Update()
        {
            if (_isSpyingInProgress)
            {
                return;
            }

            if (_enemyPlanet != null)
            {
                _sendSpyButton.SetCost(GetSpyCost().AM, UserHelper.IsEnoughResourcesToSpy(_enemyPlanet.Id));
            }          
        }

        /// <summary>
        /// Stops the manager thread when the object is destroyed without a Deactivate call.
        /// </summary>
        private void OnDestroy()
        {
            if (_predictionCalculator != null)
            {
                _predictionCalculator.Stop();
                _predictionCalculator = null;
            }
        }


        #endregion
    }
}
