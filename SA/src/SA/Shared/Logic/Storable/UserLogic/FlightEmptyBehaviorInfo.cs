/*
 * Behavior stage with no data of its own beyond the base status and times.
 */
using MessagePack;

namespace SA.Shared.Logic.Storable.UserLogic {
    [MessagePackObject]
    public sealed class FlightEmptyBehaviorInfo : FlightBehaviorInfo {
        public FlightEmptyBehaviorInfo() {
        }
    }
}
