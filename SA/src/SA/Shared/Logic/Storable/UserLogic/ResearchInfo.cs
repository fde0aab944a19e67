/*
 * Action entity for a research, adding technology id and technology level at keys 3 and 4 after
 * InfoPlanetId at key 2.
 */
using MessagePack;

namespace SA.Shared.Logic.Storable.UserLogic {
    [MessagePackObject]
    public sealed class ResearchInfo : ActionEntityInfo {
        public ResearchInfo() { }

        [Key(3)]
        public string TechnologyId { get; set; }

        [Key(4)]
        public int TechnologyLevel { get; set; }
    }
}
