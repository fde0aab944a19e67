/*
 * Describes a flight behaviour with a status. PreEnter and Enter take the same params and return a
 * VoidResult, while Cancel returns nothing to check.
 */
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Flights.Behaviours.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public interface IFlightBehavior
    {
        FlightStatusType Status { get; }
        
        VoidResult PreEnter(FlightBehaviorParams behaviorParams);
        VoidResult Enter(FlightBehaviorParams    behaviorParams);
        void       Cancel();
    }
}
