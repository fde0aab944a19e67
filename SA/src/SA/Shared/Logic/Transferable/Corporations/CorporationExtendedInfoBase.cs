/*
 * Abstract base for extended corporation data. It holds stats at key 0 and member count at key 1,
 * which subclasses must not reuse.
 */
using MessagePack;

namespace SA.Shared.Logic.Transferable.Corporations
{
    public abstract class CorporationExtendedInfoBase
    {
        /// <summary>
        /// Leaves both properties at their defaults: null stats and a count of zero.
        /// </summary>
        protected CorporationExtendedInfoBase()
        {
        }

        protected CorporationExtendedInfoBase(
            CorporationStatsInfo stats,
            int membersCount)
        {
            Stats = stats;
            MembersCount = membersCount;
        }

        [Key(0)]
        public CorporationStatsInfo Stats { get; set; }

        [Key(1)]
        public int MembersCount { get; set; }
    }
}
