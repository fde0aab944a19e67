/*
 * Variant of CorporationExtendedInfo that shares the base stats and count at keys 0–1. It carries
 * a MemberCorporationInfo instead of a CorporationInfo at key 2 and adds salaries by tier at key
 * 3.
 */
using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Storable.Corporations;

namespace SA.Shared.Logic.Transferable.Corporations
{
    [MessagePackObject]
    public sealed class OwnCorporationExtendedInfo : CorporationExtendedInfoBase
    {
        public OwnCorporationExtendedInfo()
        {
        }

        public OwnCorporationExtendedInfo(
            CorporationStatsInfo stats,
            int membersCount,
            MemberCorporationInfo info,
            IDictionary<int, int> salariesByTiers)
            : base(stats, membersCount)
        {
            Info = info;
            SalariesByTiers = salariesByTiers;
        }

        [Key(2)]
        public MemberCorporationInfo Info { get; set; }

        /// <summary>
        /// Int-to-int map taken straight from the constructor argument; only the reference is
        /// stored, so later changes to that dictionary show here.
        /// </summary>
        [Key(3)]
        public IDictionary<int, int> SalariesByTiers { get; set; }
    }
}
