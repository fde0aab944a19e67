/*
 * Serializable galaxy geometry: a center point written at key 0 and a float radius at key 1.
 */
using MessagePack;

#pragma warning disable

namespace SA.Shared.Logic.Transferable.MapLogic
{
    [MessagePackObject()]
    public sealed class StaticMapInfo
    {
        [Key(0)]
        public SharedVec2 GalaxyCenter { get; set; }

        [Key(1)]
        public float GalaxyRadius { get; set; }
    }
}
