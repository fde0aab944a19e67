using System;
using MessagePack;

namespace SA.Shared.Logic.Storable.Corporations
{
    /// <summary>
    /// A member of a corporation: who, with what rank, since when, the efficiency tier the
    /// member's salary follows, the salary ready to take and the last news the member has seen.
    /// CorporationMemberInfo adds its own members from key 8.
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

        [Key(6)]
        public int AvailableSalary { get; set; }

        [Key(7)]
        public int LastSeenNewsId { get; set; }
    }
}
