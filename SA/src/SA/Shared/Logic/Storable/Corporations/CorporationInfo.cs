/*
 * Extends BasicCorporationInfo with keys 6 to 11, so the serialized form carries the basic fields
 * first and these profile fields after them.
 */
using MessagePack;
using SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Storable.Corporations
{
    /// <summary>
    /// Public profile of a corporation: the basic info with its texts, entry rules, region and
    /// league.
    /// </summary>
    [MessagePackObject]
    public class CorporationInfo : BasicCorporationInfo
    {
        public CorporationInfo()
        {
        }

        /// <summary>
        /// The copy constructor lets BasicCorporationInfo copy the six basic fields first, then
        /// copies the six profile fields, so a copy has all twelve values.
        /// </summary>
        public CorporationInfo(CorporationInfo info) : base(info)
        {
            Description = info.Description;
            Bulletin = info.Bulletin;
            MinPower = info.MinPower;
            RequiresRequestApproval = info.RequiresRequestApproval;
            RegionCode = info.RegionCode;
            LeagueId = info.LeagueId;
        }

        [Key(6)]
        public string Description { get; set; }

        [Key(7)]
        public string Bulletin { get; set; }

        [Key(8)]
        public long MinPower { get; set; }

        [Key(9)]
        public bool RequiresRequestApproval { get; set; }

        /// <summary>
        /// RegionCode uses the Regions type and LeagueId a plain int, and both are stored in the
        /// profile alongside the entry rules.
        /// </summary>
        [Key(10)]
        public Regions RegionCode { get; set; }

        [Key(11)]
        public int LeagueId { get; set; }
    }
}
