/*
 * Abstract flight target with its planet id at key 0. Union tags 0 and 1 select the player or NPC
 * target when stored data is read.
 */
using MessagePack;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Storable.UserLogic {
    [MessagePackObject]
    [Union(0, typeof(FlightPlayerTargetInfo))]
    [Union(1, typeof(FlightNpcTargetInfo))]
    public abstract class FlightTargetInfo {
        protected FlightTargetInfo() {
        }

        [Key(0)]
        public PlanetId PlanetId {
            get;
            set;
        }
    }
}
