/*
 * Abstract base for timeline entities tied to a planet, adding InfoPlanetId at key 2; the
 * construction and research infos continue from key 3.
 */
using MessagePack;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Storable.UserLogic {
    public abstract class ActionEntityInfo : TimelineEntityInfo {
        protected ActionEntityInfo() { }

        [Key(2)]
        public PlanetId InfoPlanetId { get; set; }
    }
}
