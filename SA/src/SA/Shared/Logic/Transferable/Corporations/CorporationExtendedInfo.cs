/*
 * Corporation details: the shared stats and member count from the base at keys 0–1, plus a
 * CorporationInfo at key 2.
 */
#region

using MessagePack;
using SA.Shared.Logic.Storable.Corporations;

#endregion

namespace SA.Shared.Logic.Transferable.Corporations
{
    [MessagePackObject]
    public sealed class CorporationExtendedInfo : CorporationExtendedInfoBase
    {
        public CorporationExtendedInfo()
        {
        }

        /// <summary>
        /// Forwards stats and count to the base constructor before setting Info.
        /// </summary>
        public CorporationExtendedInfo(
            CorporationStatsInfo stats,
            int membersCount,
            CorporationInfo info)
            : base(stats, membersCount)
        {
            Info = info;
        }

        [Key(2)]
        public CorporationInfo Info { get; set; }
    }
}
