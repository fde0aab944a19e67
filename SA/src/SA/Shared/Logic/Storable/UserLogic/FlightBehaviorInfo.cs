/*
 * Abstract base for a flight's behavior stage: a status plus nullable times for pre-entry, entry,
 * cancellation and finish, each null until set. Union tags 0 and 1 pick the empty or the timeline
 * subclass when MessagePack reads a stored behavior.
 */
using System;
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Flights;

namespace SA.Shared.Logic.Storable.UserLogic {
    [MessagePackObject]
    [Union(0, typeof(FlightEmptyBehaviorInfo))]
    [Union(1, typeof(FlightTimelineBehaviorInfo))]
    public abstract class FlightBehaviorInfo {
        protected FlightBehaviorInfo() {
        }

        [Key(0)]
        public FlightStatusType Status {
            get;
            set;
        }

        [Key(1)]
        public DateTime? TimePreEntered {
            get;
            set;
        }

        [Key(2)]
        public DateTime? TimeEntered {
            get;
            set;
        }

        [Key(3)]
        public DateTime? TimeCanceled {
            get;
            set;
        }

        [Key(4)]
        public DateTime? TimeFinished {
            get;
            set;
        }
    }
}
