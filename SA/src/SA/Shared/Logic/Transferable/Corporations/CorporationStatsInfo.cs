/*
 * Serializable corporation statistics: id, power, rank and recently-online share. The
 * four-argument constructor copies its arguments one to one; the empty constructor leaves all of
 * them at zero.
 */
using MessagePack;

namespace SA.Shared.Logic.Transferable.Corporations
{
    [MessagePackObject]
    public sealed class CorporationStatsInfo
    {
        public CorporationStatsInfo()
        {
        }

        public CorporationStatsInfo(
            int corporationId,
            long power,
            int rank,
            double recentlyOnlinePercent)
        {
            CorporationId = corporationId;
            Power = power;
            Rank = rank;
            RecentlyOnlinePercent = recentlyOnlinePercent;
        }

        [Key(0)]
        public int CorporationId { get; set; }

        /// <summary>
        /// Power is a long here, matching CorporationMemberInfo.Power.
        /// </summary>
        [Key(1)]
        public long Power { get; set; }

        [Key(2)]
        public int Rank { get; set; }

        [Key(3)]
        public double RecentlyOnlinePercent { get; set; }
    }
}
