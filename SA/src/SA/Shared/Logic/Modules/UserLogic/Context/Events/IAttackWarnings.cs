/*
 * Raises and receives attack warnings for incoming flights. The Generate methods take a Flight,
 * and the On methods take a User with a report. Subscribers listen to AttackWarning.
 */
using System;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Storable;
using SA.Shared.Logic.Storable.Reports.Flight.Warning;


namespace SA.Shared.Logic.Modules.UserLogic.Context.Events {
    public interface IAttackWarnings {
        event Action<User, WarningReport> AttackWarning;
        void OnAttackWarning(User user, WarningReport report);
        void OnAttackCanceledWarning(User user, WarningCanceledReport report);
        void GenerateWarning(Flight flight);
        void GenerateWarningCanceled(Flight flight);
    }
}
