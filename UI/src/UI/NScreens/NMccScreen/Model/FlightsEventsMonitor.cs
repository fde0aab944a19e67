/*
 * Turns game warnings about flights into coarse events for the flights screen. Subscribe casts the
 * context's global map warnings and incoming flight warnings to their client types and attaches
 * handlers; Unsubscribe detaches them and skips either object when it is null. Starts and arrivals
 * of the player's flights, and completed attacks, raise OnUserFlightsChanged. Completed defenses
 * and the player's base being spied on raise OnForeignFlighsChanged. Incoming attack warnings and
 * their cancellation raise both events. The player's own espionage finishing raises only
 * OnEspionageComplete.
 */
using System;
using Client.LogicContext.Warnings;
using Client.Monitors;
using SA.Shared.Client.Context;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.Reports.Flight.Warning;
using SA.Shared.Logic.Utilities;

namespace UI.NScreens.NMccScreen.Model
{
    public class FlightsEventsMonitor : EventsMonitor
    {
        public event Action OnUserFlightsChanged = () => { };
        public event Action OnForeignFlighsChanged = () => { };
        public event Action OnReconnectPerformed = () => { };

        public event Action OnEspionageComplete = () => { };

        protected override void Subscribe()
        {
            base.Subscribe();

            // An explicit cast that throws if the context holds a different warnings type.
            // Subscribe then dereferences the object, so it must be set at that point.
            var clientGlobalMapWarnings = (ClientGlobalMapWarnings)User.Context.GlobalMapWarnings;

            clientGlobalMapWarnings.FlightToTargetStartEvent += FlightToTargetStarted;
            clientGlobalMapWarnings.FlightToTargetDoneEvent += FlightToTargetDone;

            clientGlobalMapWarnings.FlightToHomeStartEvent += FlightToHomeStarted;
            clientGlobalMapWarnings.FlightToHomeDoneEvent += FlightToHomeDone;

            clientGlobalMapWarnings.DefendEvent += DefenseCompleted;
            clientGlobalMapWarnings.AttackEvent += BattleCompleted;

            clientGlobalMapWarnings.DefenderEspionageEvent += DefenderEspionageCompleted;
            clientGlobalMapWarnings.EspionageEvent += EspionageCompleted;

            // The same requirement applies here: the incoming flight warnings must be a
            // BaseAttackWarnings and must not be null.
            BaseAttackWarnings baseAttackWarnings = (BaseAttackWarnings)User.Context.IncomingFlightsWarnings;

            baseAttackWarnings.AttackWarning += EnemyAttackStarted;
            baseAttackWarnings.CancelWarning += EnemyAttackCancelled;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();

            var clientGlobalMapWarnings = (ClientGlobalMapWarnings)User.Context.GlobalMapWarnings;
			// A null object passes the cast as null, so this check lets Unsubscribe run when the
			// context no longer has its warnings object.
			if (clientGlobalMapWarnings != null) {
				clientGlobalMapWarnings.FlightToTargetStartEvent -= FlightToTargetStarted;
				clientGlobalMapWarnings.FlightToTargetDoneEvent -= FlightToTargetDone;

				clientGlobalMapWarnings.FlightToHomeStartEvent -= FlightToHomeStarted;
				clientGlobalMapWarnings.FlightToHomeDoneEvent -= FlightToHomeDone;

				clientGlobalMapWarnings.DefendEvent -= DefenseCompleted;
				clientGlobalMapWarnings.AttackEvent -= BattleCompleted;

				clientGlobalMapWarnings.DefenderEspionageEvent -= DefenderEspionageCompleted;
				clientGlobalMapWarnings.EspionageEvent -= EspionageCompleted;
			}

            BaseAttackWarnings baseAttackWarnings = (BaseAttackWarnings)User.Context.IncomingFlightsWarnings;
			// Same guard for the incoming flight warnings.
			if (baseAttackWarnings != null) {
				baseAttackWarnings.AttackWarning -= EnemyAttackStarted;
				baseAttackWarnings.CancelWarning -= EnemyAttackCancelled;
			}
        }

        /// <summary>
        /// Handlers are detached from the old user's warning objects, then values are reloaded
        /// before subscribing again, so the handlers attach to the current context's warning
        /// objects; listeners hear of the reconnect only afterwards.
        /// </summary>
        public override void Reconnect()
        {
            Unsubscribe();
            ReloadValues();
            Subscribe();
            OnReconnectPerformed.Invoke();
        }

        /// <summary>
        /// A cancelled incoming attack notifies listeners of both the own and the foreign flight
        /// lists.
        /// </summary>
        private void EnemyAttackCancelled(SA.Shared.Logic.Modules.UserLogic.User user, WarningCanceledReport report)
        {
            OnUserFlightsChanged.Invoke();
            OnForeignFlighsChanged.SafeInvoke();
        }

        /// <summary>
        /// A new incoming attack warning also raises both events.
        /// </summary>
        private void EnemyAttackStarted(SA.Shared.Logic.Modules.UserLogic.User user, WarningReport warningReport)
        {
            OnUserFlightsChanged.Invoke();
            OnForeignFlighsChanged.SafeInvoke();
        }

        private void FlightToHomeStarted(SA.Shared.Logic.Modules.UserLogic.User user, Flight flight)
        {
            OnUserFlightsChanged.SafeInvoke();
        }

        private void FlightToHomeDone(SA.Shared.Logic.Modules.UserLogic.User user, Flight flight)
        {
            OnUserFlightsChanged.SafeInvoke();
        }

        private void FlightToTargetStarted(SA.Shared.Logic.Modules.UserLogic.User user, Flight flight)
        {
            OnUserFlightsChanged.SafeInvoke();
        }

        private void FlightToTargetDone(SA.Shared.Logic.Modules.UserLogic.User user, Flight flight)
        {
            OnUserFlightsChanged.SafeInvoke();
        }

        /// <summary>
        /// A completed defense touches only foreign flights, so only that event is raised.
        /// </summary>
        private void DefenseCompleted(BattleReport obj)
        {
            OnForeignFlighsChanged.SafeInvoke();
        }

        /// <summary>
        /// A completed attack by the player raises only the own-flights event.
        /// </summary>
        private void BattleCompleted(BattleReport obj)
        {
            OnUserFlightsChanged.SafeInvoke();
        }

        /// <summary>
        /// The result flag is ignored. Finishing espionage does not raise either flights event.
        /// </summary>
        private void EspionageCompleted(EspionageReport obj, bool result)
        {
            OnEspionageComplete.SafeInvoke();
        }

        /// <summary>
        /// Being spied on counts as a foreign flight change.
        /// </summary>
        private void DefenderEspionageCompleted(DefenderEspionageReport obj)
        {
            OnForeignFlighsChanged.SafeInvoke();
        }
    }
}
