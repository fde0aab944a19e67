/*
 * Abstract flight with target, current behavior, behavior history, applied buffs and action result
 * at keys 3–7, after FlightInfoBase's keys 0–2. Its union tags match FlightInfoBase's, so a plain
 * or fleet flight reads back as the same subtype through either base type.
 */
using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Storable.UserLogic {
    [MessagePackObject]
    [Union(0, typeof(PlainFlightInfo))]
    [Union(1, typeof(FleetFlightInfo))]
    public abstract class FlightInfo : FlightInfoBase {
        protected FlightInfo() {
        }

        [Key(3)]
        public FlightTargetInfo Target {
            get;
            set;
        }

        [Key(4)]
        public IList<FlightBehaviorInfo> BehaviorHistory {
            get;
            set;
        }

        [Key(5)]
        public FlightBehaviorInfo Behavior {
            get;
            set;
        }

        [Key(6)]
        public IList<BuffPublicInfo> AppliedBuffs {
            get;
            set;
        }

        [Key(7)]
        public FlightActionResult ActionResult {
            get;
            set;
        }
    }
}
