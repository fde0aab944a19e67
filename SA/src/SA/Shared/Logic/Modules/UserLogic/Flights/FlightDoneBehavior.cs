/*
 * A stage reporting Done status that, like the other empty behaviors, finishes as soon as it is
 * entered.
 */
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public sealed class FlightDoneBehavior : FlightEmptyBehaviour
    {
        public FlightDoneBehavior() : base()
        {
        }

        public FlightDoneBehavior(FlightBehaviorInfo info) : base(info)
        {
        }

        public override FlightStatusType Status => FlightStatusType.Done;
    }
}
