/*
 * Flight target at a player, identified by a user id at key 1 beside the base planet id at key 0.
 */
using MessagePack;

namespace SA.Shared.Logic.Storable.UserLogic {
    [MessagePackObject]
    public sealed class FlightPlayerTargetInfo : FlightTargetInfo {
        public FlightPlayerTargetInfo() {
        }

        [Key(1)]
        public int UserId {
            get;
            set;
        }
    }
}
