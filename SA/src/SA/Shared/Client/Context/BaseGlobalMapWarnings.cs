/*
 * Turns map and flight notifications into events. The espionage, attack, defence, transport,
 * return-flight and teleport callbacks each raise one matching event, while the history, mission,
 * shield, outbound-flight, flight-result, return and generic flight callbacks have empty bodies.
 * Every method is virtual, so a subclass can give the empty ones behaviour or change what the
 * raising ones do. No state is kept apart from the event subscriptions.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Context.Events;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.Reports.Flight.Transport;
using SA.Shared.Logic.Utilities;

namespace SA.Shared.Client.Context
{
    public class BaseGlobalMapWarnings : IGlobalMapWarnings
    {
        /// <summary>
        /// The bool is the victory flag passed into OnEspionage, forwarded unchanged.
        /// </summary>
        public event Action<EspionageReport, bool> EspionageEvent;
        public event Action<DefenderEspionageReport> DefenderEspionageEvent;
        public event Action<BattleReport> AttackEvent;
        public event Action<BattleReport> DefendEvent;
        public event Action<TransportReport> ColonizationEvent;
        public event Action<TransportReport> RedeploymentEvent;
        public event Action<TransportReport> TransportEvent;
        public event Action<User, Flight> FlightToHomeStartEvent;
        public event Action<User, Flight> FlightToHomeDoneEvent;
        public event Action<PlanetId, PlanetId> TeleportEvent;

        public virtual void OnEspionage(EspionageReport espionageReport, bool victory)
        {
            EspionageEvent?.Invoke(espionageReport, victory);
        }

        /// <summary>
        /// Empty virtual hook: history entries raise no event here unless a subclass overrides it.
        /// </summary>
        public virtual void OnEspionageHistory(EspionageReport espionageReport, bool victory)
        {
        }

        /// <summary>
        /// The two OnDefend overloads are chosen by report type: a DefenderEspionageReport raises
        /// DefenderEspionageEvent, and a BattleReport raises DefendEvent.
        /// </summary>
        public virtual void OnDefend(DefenderEspionageReport defenderReport)
        {
            DefenderEspionageEvent?.Invoke(defenderReport);
        }

        public virtual void OnDefend(BattleReport defenderReport)
        {
            DefendEvent?.Invoke(defenderReport);
        }

        public virtual void OnAttack(BattleReport battleReport)
        {
            AttackEvent?.Invoke(battleReport);
        }

        public virtual void OnBattleHistory(BattleReport battleReport)
        {
        }

        /// <summary>
        /// Colonization, redeployment and transport all carry a TransportReport but go to separate
        /// events, so a handler selects the kind by which event it joins.
        /// </summary>
        public virtual void OnColonization(TransportReport report)
        {
            ColonizationEvent?.Invoke(report);
        }

        public virtual void OnRedeployment(TransportReport report)
        {
            RedeploymentEvent?.Invoke(report);
        }

        public virtual void OnTransport(TransportReport report)
        {
            TransportEvent?.Invoke(report);
        }

        public virtual void OnMissionImpossible(MissionImpossibleReport report)
        {
        }

        public virtual void OnFlightToTargetStart(User user, Flight flight)
        {
        }

        public virtual void OnShieldActivated(GalaxyPlanet planet)
        {
        }

        public virtual void OnShieldDeactivated(GalaxyPlanet planet)
        {
        }

        public virtual void OnFlightToTargetDone(User user, Flight flight)
        {
        }

        public virtual void OnFlightResult(User user, Flight flight, Report report)
        {
        }

        /// <summary>
        /// Only the homeward flight start and finish raise events; their outbound counterparts
        /// above are empty hooks.
        /// </summary>
        public virtual void OnFlightToHomeStart(User user, Flight flight)
        {
            FlightToHomeStartEvent?.Invoke(user, flight);
        }

        public virtual void OnFlightToHomeDone(User user, Flight flight)
        {
            FlightToHomeDoneEvent?.Invoke(user, flight);
        }

        public virtual void OnFlightReturn(User user, Flight flight)
        {
        }

        public virtual void FlightEventHandler(Flight flight, FlightEventType type)
        {
        }

        /// <summary>
        /// Raised through the project's NullCheckInvoke extension rather than ?.Invoke, with the
        /// old planet id first and the new one second.
        /// </summary>
        public virtual void OnTeleport(PlanetId oldPlanetId, PlanetId newPlanetId)
        {
            TeleportEvent.NullCheckInvoke(oldPlanetId, newPlanetId);
        }
    }
}
