/*
 * A report that the user joined a corporation, carrying the corporation's member view and the
 * user's own membership under keys 3 and 4.
 */
using MessagePack;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Corporations;

namespace SA.Shared.Logic.Storable.Reports.Corporations
{
    /// <summary>
    /// The user has joined a corporation; it carries the corporation and the user's membership.
    /// </summary>
    [MessagePackObject(false)]
    public sealed class CorporationJoinedReport : Report
    {
        /// <summary>
        /// Every construction path sets Type here, and the two-argument constructor chains to this
        /// one, so the report type is always JoinedCorporation.
        /// </summary>
        public CorporationJoinedReport()
        {
            Type = ReportType.JoinedCorporation;
        }

        public CorporationJoinedReport(MemberCorporationInfo corporationInfo, CorporationMemberInfo memberInfo) :
            this()
        {
            CorporationInfo = corporationInfo;
            MemberInfo = memberInfo;
        }

        [Key(3)]
        public MemberCorporationInfo CorporationInfo { get; set; }

        [Key(4)]
        public CorporationMemberInfo MemberInfo { get; set; }
    }
}
