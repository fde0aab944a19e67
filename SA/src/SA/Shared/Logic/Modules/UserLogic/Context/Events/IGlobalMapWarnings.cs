/*
 * Event hub for galaxy map activity. Its On methods receive flight stages, flight results, shield
 * changes, espionage, battles, transport, colonization, teleports and impossible missions. Its
 * events pass reports and flights on to subscribers. Each flight stage has its own method: start
 * and arrival at the target, the result, start and arrival home, and the return.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.Reports.Flight.Transport;

namespace SA.Shared.Logic.Modules.UserLogic.Context.Events {
    public interface IGlobalMapWarnings {
        /// <summary>
        /// The bool matches the victory flag taken by OnEspionage and OnEspionageHistory.
        /// </summary>
        event Action<EspionageReport, bool> EspionageEvent;
        event Action<DefenderEspionageReport> DefenderEspionageEvent;
        event Action<BattleReport> AttackEvent;
        event Action<BattleReport> DefendEvent;
        event Action<TransportReport> ColonizationEvent;
        event Action<TransportReport> TransportEvent;
        event Action<User, Flight> FlightToHomeStartEvent;
        event Action<User, Flight> FlightToHomeDoneEvent;
        /// <summary>
        /// OnTeleport takes the old PlanetId first and the new one second.
        /// </summary>
        event Action<PlanetId, PlanetId> TeleportEvent;

        void OnFlightToTargetStart(User user, Flight flight);
        void OnFlightToTargetDone(User user, Flight flight);
        void OnFlightResult(User user, Flight flight, Report report);
        void OnFlightToHomeStart(User user, Flight flight);
        void OnShieldActivated(GalaxyPlanet planet);
        void OnShieldDeactivated(GalaxyPlanet planet);
        void OnFlightToHomeDone(User user, Flight flight);
        void OnFlightReturn(User user, Flight flight);
        /// <summary>
        /// This handler takes the kind of event as a FlightEventType value instead of having one
        /// method per kind.
        /// </summary>
        void FlightEventHandler(Flight flight, FlightEventType type);

        void OnEspionage(EspionageReport espionageReport, bool victory);
        void OnEspionageHistory(EspionageReport espionageReport, bool victory);
        /// <summary>
        /// OnDefend has two overloads: this one for espionage against the defender, the next for a
        /// battle report.
        /// </summary>
        void OnDefend(DefenderEspionageReport defenderReport);
        void OnDefend(BattleReport defenderReport);
        void OnAttack(BattleReport battleReport);
        void OnBattleHistory(BattleReport battleReport);
        void OnColonization(TransportReport flight);
        void OnTransport(TransportReport flight);
        /// <summary>
        /// The report type is written with its namespace because the usings above do not import it.
        /// </summary>
        void OnMissionImpossible(Storable.Reports.Flight.MissionImpossibleReport report);

        void OnTeleport(PlanetId oldPlanetId, PlanetId newPlanetId);
    }
}
