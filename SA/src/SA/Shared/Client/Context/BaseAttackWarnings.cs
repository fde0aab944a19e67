/*
 * Relays attack warnings and their cancellations to subscribers through three events. Each raising
 * method invokes one event with its arguments unchanged, except GenerateWarning, which raises
 * nothing.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Context.Events;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Storable.Reports.Flight.Warning;

namespace SA.Shared.Client.Context
{
    public class BaseAttackWarnings : IAttackWarnings
    {
        public event Action<User, WarningReport> AttackWarning;
        public event Action<User, WarningCanceledReport> CancelWarning;
        /// <summary>
        /// The no-op initial handler keeps this event non-null, so GenerateWarningCanceled can
        /// invoke it directly; without it, a call with no subscribers would throw a
        /// NullReferenceException.
        /// </summary>
        public event Action<Flight> AttackCancelled = flight => { };

        public void OnAttackWarning(User user, WarningReport report)
        {
            AttackWarning?.Invoke(user, report);
        }

        public void OnAttackCanceledWarning(User user, WarningCanceledReport report)
        {
            CancelWarning?.Invoke(user, report);
        }

        public void GenerateWarning(Flight flight) { }

        public void GenerateWarningCanceled(Flight flight)
        {
            AttackCancelled(flight);
        }
    }
}
