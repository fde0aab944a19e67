/*
 * Serializable map state snapshot combining settings, galaxy center and radius with an integer
 * hash; VerificationResult carries it as MapStatus.
 */
using MessagePack;

#pragma warning disable

namespace SA.Shared.Logic.Transferable.MapLogic
{
    [MessagePackObject]
    public class StaticMapStatus
    {
        [Key(0)]
        public StaticMapSettings SettingsUpdate { get; set; }

        [Key(1)]
        public SharedVec2 GalaxyCenter { get; set; }

        [Key(2)]
        public float GalaxyRadius { get; set; }

        [Key(3)]
        public int Hash { get; set; }
    }
}
