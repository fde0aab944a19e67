/*
 * Action entity for building construction, adding the building id and a level at keys 3 and 4
 * after InfoPlanetId at key 2.
 */
using MessagePack;

namespace SA.Shared.Logic.Storable.UserLogic {
    [MessagePackObject]
    public sealed class ConstructionInfo : ActionEntityInfo {
        public ConstructionInfo() { }

        [Key(3)]
        public string BuildingId { get; set; }

        [Key(4)]
        public int Level { get; set; }
    }
}
