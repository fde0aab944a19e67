/*
 * Flight that carries a fleet. The fleet, a byte speed factor and the units taken from the bunker
 * follow at keys 8–10, after FlightInfo's keys 3–7.
 */
using MessagePack;
using SA.Shared.Logic.Storable.Planet;
using System.Collections.Generic;

namespace SA.Shared.Logic.Storable.UserLogic {
    [MessagePackObject]
    public sealed class FleetFlightInfo : FlightInfo {
        public FleetFlightInfo() {
        }

        [Key(8)]
        public FleetInfo Fleet {
            get;
            set;
        }

        [Key(9)]
        public byte SpeedFactor {
            get;
            set;
        }

        [Key(10)]
        public IList<UnitInfo> TakenFromBunker {
            get;
            set;
        }
    }
}
