using System;
using MessagePack;

namespace SA.Shared.Logic.Storable.Corporations
{
    /// <summary>
    /// A member of a corporation: who, with what rank, since when, and the efficiency tier the
    /// member's salary follows. CorporationMemberInfo adds its own members from key 8; keys 6 and
    /// 7 are not used by any caller here.
    /// </summary>
    [MessagePackObject]
    public class BasicCorporationMemberInfo
    {
        [Key(0)]
        public int UserId { get; set; }

        [Key(1)]
        public string UserName { get; set; }

        [Key(2)]
        public CorporationRank Rank { get; set; }

        [Key(3)]
        public DateTime TimeJoined { get; set; }

        [Key(4)]
        public int EfficiencyTier { get; set; }

        [Key(5)]
        public long Efficiency { get; set; }
    }
}
