using MessagePack;
using SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// Buff that carries its own boost; the keys follow its generated formatter.
    /// </summary>
    [MessagePackObject]
    public sealed class CustomBuffInfo : BuffInfo
    {
        [Key(4)]
        public BoostTypes BoostType { get; set; }

        [Key(5)]
        public int Duration { get; set; }

        [Key(6)]
        public int BoostBy { get; set; }
    }
}
