/*
 * Base for the data passed when entering a stage; the empty subclass serves stages that need none.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Flights.Behaviours.Abstract
{
    public abstract class FlightBehaviorParams
    {
    }

    public sealed class FlightEmptyBehaviorParams : FlightBehaviorParams
    {
        public FlightEmptyBehaviorParams()
        {
        }
    }
}
