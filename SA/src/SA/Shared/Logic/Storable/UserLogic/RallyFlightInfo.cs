/*
 * Rally flight built on FlightInfoBase. It holds the target planet, status, fleet, speed factor,
 * rally Guid, user id and units taken from the bunker. It also holds three global timeline
 * processes: for the leg to the target, the mission and the way home. Unlike FlightInfo, it keeps
 * status directly rather than through FlightBehaviorInfo objects, and it has no MessagePack keys
 * and no union tag.
 */
using System;
using System.Collections.Generic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Planet;

namespace SA.Shared.Logic.Storable.UserLogic {
    public sealed class RallyFlightInfo : FlightInfoBase {
        public RallyFlightInfo() {
        }

        public PlanetId Target {
            get;
            set;
        }

        public FlightStatusType Status {
            get;
            set;
        }

        public FleetInfo Fleet {
            get;
            set;
        }

        public byte SpeedFactor {
            get;
            set;
        }

        public Guid RallyId {
            get;
            set;
        }

        public int UserId {
            get;
            set;
        }

        public GlobalTimelineProcessInfo ToTargetTimelineProcess {
            get;
            set;
        }

        public GlobalTimelineProcessInfo MissionTimelineProcess {
            get;
            set;
        }

        public GlobalTimelineProcessInfo ToHomeTimelineProcess {
            get;
            set;
        }

        public List<UnitInfo> TakenFromBunker {
            get;
            set;
        }
    }
}
