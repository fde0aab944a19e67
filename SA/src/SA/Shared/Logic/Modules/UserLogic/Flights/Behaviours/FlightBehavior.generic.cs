/*
 * Adds a typed layer over the flight behavior base class. The untyped PreEnter and Enter first run
 * the base checks and, only if those succeed, cast the parameters to TBehaviorParams and pass them
 * to typed overloads that subclasses implement.
 */
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Flights.Behaviours.Abstract;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Flights.Behaviours
{
    public abstract class FlightBehavior<TBehaviorParams> : FlightBehavior
        where TBehaviorParams : FlightBehaviorParams
    {
        protected FlightBehavior(Flight flight = null) : base(flight) { }

        protected FlightBehavior(FlightBehaviorInfo info, Flight flight = null) : base(info, flight) { }

        public override VoidResult PreEnter(FlightBehaviorParams behaviorParams)
        {
            var result = base.PreEnter(behaviorParams);

            if (result.Failure)
                return result;
            
            // A params object of another subtype makes this cast throw InvalidCastException, while
            // null passes through uncast.
            return PreEnter((TBehaviorParams) behaviorParams);
        }

        public override VoidResult Enter(FlightBehaviorParams behaviorParams)
        {
            var result = base.Enter(behaviorParams);

            if (result.Failure)
                return result;
            
            return Enter((TBehaviorParams) behaviorParams);
        }

        protected virtual VoidResult PreEnter(TBehaviorParams behaviorParams)
        {
            // Returns ErrorCode.None by default, so subclasses override this only when they need
            // extra checks before entry.
            return ErrorCode.None;
        }

        /// <summary>
        /// Each concrete behavior must put its entry logic here; it runs only after base.Enter has
        /// succeeded.
        /// </summary>
        protected abstract VoidResult Enter(TBehaviorParams behaviorParams);
    }
}
