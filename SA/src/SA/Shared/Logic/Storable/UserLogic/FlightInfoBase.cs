/*
 * Root of the flight types, holding id, home planet and mission at keys 0–2. Its union names only
 * the plain and fleet flights; RallyFlightInfo derives from it without a tag.
 */
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Storable.UserLogic {
    [MessagePackObject]
    [Union(0, typeof(PlainFlightInfo))]
    [Union(1, typeof(FleetFlightInfo))]
    public abstract class FlightInfoBase {
        protected FlightInfoBase() {
        }

        [Key(0)]
        public int Id {
            get;
            set;
        }

        [Key(1)]
        public PlanetId Home {
            get;
            set;
        }

        [Key(2)]
        public FlightMissionType Mission {
            get;
            set;
        }
    }
}
