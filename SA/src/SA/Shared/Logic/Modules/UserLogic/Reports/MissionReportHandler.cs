/*
 * Applies the outcome of fleet missions to the user who receives the report. Battle, espionage,
 * transport and impossible-mission reports are matched to the user's role and to the flight by
 * FlightId. Fleets, planet resources and the warp are updated, the flight is told how its action
 * ended, and the warning sinks in User.Context receive events. Battle handling reads the user's
 * power first and reports the change after every unit and resource edit, so those edits must stay
 * between the two calls. BattleResult and FleetEspionageReport are routed through the BattleReport
 * and EspionageReport overloads.
 */
using System;
using SA.Common;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.NoticeSystem.Handlers.Abstract;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.Reports.Flight.Transport;
using SA.Shared.Logic.Storable.Reports.Participants;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Storable.Reports.Flight;
using static SA.Shared.Logic.Storable.Reports.Report;
namespace SA.Shared.Logic.Modules.UserLogic.Reports
{
    public abstract class MissionReportHandler : UserNoticeHandler, INoticeHandlerT<BattleResult>, INoticeHandlerT<BattleReport>, INoticeHandlerT<EspionageReport>, INoticeHandlerT<FleetEspionageReport>, INoticeHandlerT<DefenderEspionageReport>, INoticeHandlerT<TransportReport>, INoticeHandlerT<MissionImpossibleReport>
    {
        protected MissionReportHandler(User user) : base(user) { }

        public void Apply(BattleReport report)
        {
            // The attacker check comes first, so a report naming this user on both sides is
            // treated as an attack.
            if (report.Attacker.UserId == User.Id)
            {
                ApplyAttackBattleReport(User, report);
                User.Context.GlobalMapWarnings.OnAttack(report);
            }
            else if (User.Id == report.Defender.UserId)
            {
                ApplyDefendBattleReport(User, report);
                User.Context.GlobalMapWarnings.OnDefend(report);
            }
            else
            {
                SharedLogs.Instance.Log("Unknown battle report received. Current user is neither an attacker nor a defender.");
            }
            // Battle history is recorded for every report, including one that matched neither
            // side.
            User.Context.GlobalMapWarnings.OnBattleHistory(report);
        }

        public void Apply(BattleResult report)
        {
            Apply((BattleReport)report);
        }

        public void Apply(EspionageReport report)
        {
            Flight flight = User.Flights.GetFlightById(report.FlightId);
            // Without a matching flight, only the map warnings below run.
            if (flight != null)
            {
                User.Context.UserWarnings.OnUserEncounterEspionage(User, report.OpponentParticipant is UserParticipantInfo);

                // The espionage flight ends with WinReturn whether or not Success is set; Success
                // only reaches the warnings.
                flight.OnActionPerformed(FlightActionResult.WinReturn, false);
            }
            User.Context.GlobalMapWarnings.OnEspionage(report, report.Success);
            User.Context.GlobalMapWarnings.OnEspionageHistory(report, report.Success);
        }

        public void Apply(FleetEspionageReport report)
        {
            Apply((EspionageReport)report);
        }

        public void Apply(DefenderEspionageReport report)
        {
            User.Context.GlobalMapWarnings.OnDefend(report);
            User.Context.UserWarnings.OnUserEncounterEspionageDefense(User);
        }

        public void Apply(TransportReport report)
        {
            // Only ReportType.Transport is acted on; any other type falls through with no flight
            // update and no warning.
            switch (report.Type)
            {
                case ReportType.Transport:
                    if (report.IsSelfTransport)
                        ApplySelfTransportReport(report);
                    else
                        ApplyAllyTransportReport(report);
                    break;
            }
        }

        public void Apply(MissionImpossibleReport report)
        {
            Flight flight = User.Flights.GetFlightById(report.FlightId);
            // A missing flight returns before the warning, so nothing is shown.
            if (flight == null)
                return;

            User.Context.GlobalMapWarnings.OnMissionImpossible(report);
            flight.OnMissionImpossible();
        }

        protected virtual void ApplyAttackBattleReport(User user, BattleReport report)
        {
            // Read before any unit change, so NotifyPowerChanged at the end can compare old and
            // new power.
            long oldPower = user.Power;
            FleetFlight flight = user.Flights.GetFlightById(report.FlightId) as FleetFlight;
            // Without a fleet flight, the report is dropped before the power notification and the
            // warnings.
            if (flight == null)
                return;

            // dead units
            if (report.Attacker.DeadUnits.IsNotNullOrEmpty())
            {
                // Dead units move into this flight's warp slot only when their removal succeeded.
                // A failure is logged, and the rest of the report still applies.
                if (flight.Fleet.RemoveUnits(report.Attacker.DeadUnits, MissionUnitOwner.Destruction).Success)
                {
                    user.Warp.AddUnitsToSlot(report.Attacker.DeadUnits, flight.Id, MissionUnitOwner.Destruction);
                }
                else
                {
                    SharedLogs.Instance.LogError(string.Format("Failed to remove dead units from attacker flight {0}", flight.FlightId));
                }
            }

            // Result values other than Defeat and Win leave the flight's action state unchanged.
            switch (report.Result)
            {
                case BattleReport.ResultType.Defeat:
                    user.Flights.OnDefeat();

                    flight.OnActionPerformed(FlightActionResult.DefeatNoReturn, false);
                    break;
                case BattleReport.ResultType.Win:
                    user.Flights.OnWin();

                    flight.OnActionPerformed(FlightActionResult.WinReturn, false);
                    // Captured debris and resources go into the fleet's cargo, not onto a planet.
                    flight.Fleet.AddResources(report.UserResources.CapturedDebris);
                    flight.Fleet.AddResources(report.UserResources.CapturedResources);

                    user.Context.UserWarnings.OnBattleResourceIncome(user, report, flight.Fleet);
                    break;
            }

            // Only fights against a player stamp the aggression time.
            if (report.Defender.Type == BattleReport.OpponentType.Player)
            {
                user.LastAggressiveActionTime = SharedTime.Instance.Now;
            }

            user.NotifyPowerChanged(oldPower);

            // flight.ActionResult is read after OnActionPerformed above has run.
            user.Context.UserWarnings.OnUserEncounter(user, report.Attacker.StartUnits, report.Attacker.DeadUnits, report.Defender.Type == BattleReport.OpponentType.Player, FlightMissionType.Attack, flight.ActionResult);
            user.Context.UserWarnings.OnFleetEncounter(user, flight, report);
            if (report.Result == BattleReport.ResultType.Defeat)
            {
                // On defeat, the returned-fleet warning fires right away.
                user.Context.UserWarnings.OnFleetReturned(user, flight);
            }
        }

        /// <summary>
        /// Static, taking the user explicitly. It works on the user's single Planets.Planet and
        /// does nothing when there is none.
        /// </summary>
        static void ApplyDefendBattleReport(User user, BattleReport report)
        {
            long oldPower = user.Power;
            var planet = user.Planets.Planet;
            if (planet == null)
                return;
            
            // dead units
            if (report.Defender.DeadUnits.IsNotNullOrEmpty())
            {
                if (planet.Fleet.RemoveUnits(report.Defender.DeadUnits, MissionUnitOwner.Destruction).Success)
                {
                    user.Warp.AddUnitsToMaintenance(report.Defender.DeadUnits, MissionUnitOwner.Destruction);
                    // Resurrected units return to the planet fleet only after the dead units were
                    // removed successfully.
                    if (report.Defender.ResurrectedUnits != null)
                    {
                        planet.Fleet.AddUnits(report.Defender.ResurrectedUnits.SafeCast<IFleetUnit>(), MissionUnitOwner.Resurrection);
                    }
                }
                else
                {
                    SharedLogs.Instance.LogError("Failed to remove units from planet on defence for user " + user.Id);
                }
            }

            // Result is read from the attacker's side. Defeat means the defence held, so the
            // planet gains the recycled debris and the user is credited a win. Win means the
            // planet lost.
            switch (report.Result)
            {
                case BattleReport.ResultType.Defeat:
                    planet.AddResources(report.UserResources.RecycledDebris, Modules.World.GalaxyLogic.AddResourcesReason.PvpReward);

                    user.Context.UserWarnings.OnBattleResourceIncome(user, report);
                    user.Flights.OnWin();
                    break;
                case BattleReport.ResultType.Win:
                    planet.UpdateLastDefeatedTimeStamp();
                    planet.RemoveResources(report.CapturedResources, Modules.World.GalaxyLogic.RemoveResourcesReason.PvpReward);
                    // The planet keeps the debris the attacker did not take: debris 100 with 40
                    // captured leaves 60.
                    planet.AddResources(report.Debris - report.CapturedDebris, Modules.World.GalaxyLogic.AddResourcesReason.PvpReward);

                    user.Context.UserWarnings.OnBattleResourceLoose(user, report);
                    user.Flights.OnDefeat();
                    break;
            }
            // The flight result passed mirrors the battle: WinReturn when the attacker was
            // defeated, otherwise DefeatNoReturn.
            user.Context.UserWarnings.OnUserEncounter(user, report.Defender.StartUnits, report.Defender.DeadUnits, report.Attacker.Type == BattleReport.OpponentType.Player, FlightMissionType.None, report.Result == BattleReport.ResultType.Defeat ? FlightActionResult.WinReturn : FlightActionResult.DefeatNoReturn);
            user.Context.UserWarnings.OnFleetDefense(user, report);
            user.NotifyPowerChanged(oldPower);
        }

        void ApplyAllyTransportReport(TransportReport transportReport)
        {
            if (transportReport.Success)
            {
                // The recipient is the user matching the opponent participant. For any other user,
                // the report is handled as the sender's, through its flight.
                if (User.Id == transportReport.OpponentParticipant.UserId)
                {
                    var planet = User.Planets.Planet;
                    // Subtraction clamps each resource at zero. Worked example: capacity 100,
                    // stored 70, sent 50 gives freeSpace 30, afterTransportSpace 0, and
                    // replacedResources 30; the 20 left over stay in Resources.
                    var freeSpace = planet.ResourcesCapacity - planet.Resources;
                    var afterTransportSpace = freeSpace - transportReport.Resources;
                    var replacedResources = freeSpace - afterTransportSpace;
                    // The report is changed in place before any warning reads it.
                    // ResourcesReceived holds the accepted part, and Resources keeps only what did
                    // not fit.
                    transportReport.ResourcesReceived = replacedResources;
                    transportReport.Resources -= replacedResources;
                    planet.AddResources(replacedResources, Modules.World.GalaxyLogic.AddResourcesReason.AllyTransport);
                    // On the recipient path, the transport warning is raised through the planet's
                    // owner here and again below through User.
                    planet.User.Context.GlobalMapWarnings.OnTransport(transportReport);
                }
                else
                {
                    var flight = GetFlight(transportReport.FlightId);
                    if (flight == null)
                        return;

                    // On success, the sending flight is ended with ReturnNoAction. On failure, the
                    // flight is not touched here.
                    flight.OnActionPerformed(FlightActionResult.ReturnNoAction, false);
                }
            }
            User.Context.GlobalMapWarnings.OnTransport(transportReport);
        }

        void ApplySelfTransportReport(TransportReport transportReport)
        {
            var flight = GetFlight(transportReport.FlightId);
            if (flight == null)
                return;
            if (transportReport.Success)
            {
                // Cargo goes to the user's own planet only on success, while the flight is ended
                // with ReturnNoAction either way.
                var unloaded = flight.Fleet.UnloadCargo();
                var toPlanet = flight.User.Planets.Planet;
                toPlanet.AddResources(unloaded, Modules.World.GalaxyLogic.AddResourcesReason.SelfTransport);
            }
            flight.OnActionPerformed(FlightActionResult.ReturnNoAction, false);
            User.Context.GlobalMapWarnings.OnTransport(transportReport);
        }

        FleetFlight GetFlight(int flightId)
        {
            // A flight that exists but is not a FleetFlight is treated as missing and logged the
            // same way.
            var flight = User.Flights.GetFlightById(flightId) as FleetFlight;
            if (flight == null)
                SharedLogs.Instance.LogError(string.Format("Failed to retrieve flight {0}", flightId.ToString()));
            return flight;
        }

    }
}
