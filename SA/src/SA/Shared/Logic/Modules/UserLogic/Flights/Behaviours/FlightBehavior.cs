/*
 * Base for flight stages, recording from the shared clock when each stage was pre-entered,
 * entered, canceled and finished. Subclasses call OnFinished when their work ends and SetInfo when
 * saving. The info constructor restores the four timestamps on load.
 */
using System;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Flights.Behaviours.Abstract;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Flights.Behaviours
{
    public abstract class FlightBehavior : IFlightBehavior
    {
        /// <summary>
        /// Flight may be null, and User is then null too, so members that use it need a flight.
        /// </summary>
        protected FlightBehavior(Flight flight = null)
        {
            Flight = flight;
        }

        protected FlightBehavior(FlightBehaviorInfo info, Flight flight) : this(flight)
        {
            TimePreEntered = info.TimePreEntered;
            TimeEntered = info.TimeEntered;
            TimeCanceled = info.TimeCanceled;
            TimeFinished = info.TimeFinished;
        }

        public DateTime? TimePreEntered { get; private set; }
        public DateTime? TimeEntered { get; private set; }
        public DateTime? TimeCanceled { get; private set; }
        public DateTime? TimeFinished { get; private set; }

        /// <summary>
        /// A stage counts as finished only by having a finish time, which can also come from saved
        /// info.
        /// </summary>
        public bool Finished => TimeFinished.HasValue;
        public abstract FlightStatusType Status { get; }

        protected Flight Flight { get; private set; }
        protected User User => Flight?.User;

        public virtual VoidResult PreEnter(FlightBehaviorParams behaviorParams)
        {
            TimePreEntered = SharedTime.Instance.Now;
            return ErrorCode.None;
        }

        public virtual VoidResult Enter(FlightBehaviorParams behaviorParams)
        {
            TimeEntered = SharedTime.Instance.Now;
            return ErrorCode.None;
        }

        public abstract FlightBehaviorInfo ToInfo();

        public virtual void Cancel()
        {
            TimeCanceled = SharedTime.Instance.Now;
        }

        protected void OnFinished()
        {
            // Keeps the first finish time: later calls return without overwriting it.
            if (Finished)
            {
                return;
            }

            TimeFinished = SharedTime.Instance.Now;
        }

        protected void SetInfo(FlightBehaviorInfo info)
        {
            // Status comes from the subclass, so saved info records the current stage type along
            // with all four times.
            info.Status = Status;
            info.TimePreEntered = TimePreEntered;
            info.TimeEntered = TimeEntered;
            info.TimeCanceled = TimeCanceled;
            info.TimeFinished = TimeFinished;
        }
    }
}
