/*
 * A stage reporting Initial status; entering it finishes it immediately, as with the other empty
 * behaviors.
 */
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public sealed class FlightInitialBehaviour : FlightEmptyBehaviour
    {
        public FlightInitialBehaviour() : base()
        {
        }

        public FlightInitialBehaviour(FlightBehaviorInfo info) : base(info)
        {
        }

        public override FlightStatusType Status => FlightStatusType.Initial;
    }
}
