/*
 * Base for stages with no timed work: entering one finishes it at once. Saving writes an
 * empty-behavior info holding the common times and status.
 */
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Flights.Behaviours;
using SA.Shared.Logic.Modules.UserLogic.Flights.Behaviours.Abstract;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public abstract class FlightEmptyBehaviour : FlightBehavior<FlightEmptyBehaviorParams>
    {
        protected FlightEmptyBehaviour() : base()
        {
        }

        /// <summary>
        /// Restored instances get no flight, so User is null for them.
        /// </summary>
        protected FlightEmptyBehaviour(FlightBehaviorInfo info) : base(info, null)
        {
        }

        protected override VoidResult Enter(FlightEmptyBehaviorParams behaviorParams)
        {
            OnFinished();
            return ErrorCode.None;
        }

        public override FlightBehaviorInfo ToInfo()
        {
            var info = new FlightEmptyBehaviorInfo();
            SetInfo(info);
            return info;
        }
    }
}
