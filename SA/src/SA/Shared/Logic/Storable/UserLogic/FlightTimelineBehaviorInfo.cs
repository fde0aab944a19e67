using MessagePack;

namespace SA.Shared.Logic.Storable.UserLogic {
    [MessagePackObject]
    public sealed class FlightTimelineBehaviorInfo : FlightBehaviorInfo {
        public FlightTimelineBehaviorInfo() {
        }

        /// <summary>
        /// Keys 0 to 4 are used by FlightBehaviorInfo.
        /// </summary>
        [Key(5)]
        public TimelineProcessInfo TimelineProcess {
            get;
            set;
        }

        /// <summary>
        /// The outward leg's duration, kept by the mission stage for the return leg.
        /// </summary>
        [Key(6)]
        public System.TimeSpan? ToTargetDuration {
            get;
            set;
        }
    }
}
