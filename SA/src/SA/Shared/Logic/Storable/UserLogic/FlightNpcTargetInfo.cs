/*
 * Flight target at an NPC, identified by a Guid at key 1 beside the base planet id at key 0.
 */
using MessagePack;
using System;

namespace SA.Shared.Logic.Storable.UserLogic {
    [MessagePackObject]
    public sealed class FlightNpcTargetInfo : FlightTargetInfo {
        public FlightNpcTargetInfo() {
        }

        [Key(1)]
        public Guid NpcId {
            get;
            set;
        }
    }
}
