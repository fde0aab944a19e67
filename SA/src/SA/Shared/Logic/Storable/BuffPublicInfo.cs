using System;
using MessagePack;

namespace SA.Shared.Logic.Storable
{
    /// <summary>
    /// Stored form of a buff that others can see on a flight: the boost pack and when it ends.
    /// Same fields as PublicBuff.
    /// </summary>
    [MessagePackObject]
    public sealed class BuffPublicInfo
    {
        [Key(0)]
        public string BoostPackId { get; set; }

        [Key(1)]
        public DateTime DisableTimeUTC { get; set; }
    }
}
