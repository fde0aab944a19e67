using MessagePack;
using SA.Shared.Logic.Storable.Corporations;

namespace SA.Shared.Logic.Storable.Reports.Corporations
{
    /// <summary>
    /// A corporation has approved the user's request to join; the keys follow its generated
    /// formatter. ReportType has no value of its own for it, so it counts as a join.
    /// </summary>
    [MessagePackObject(false)]
    public sealed class CorporationRequestApprovedReport : Report
    {
        public CorporationRequestApprovedReport()
        {
            Type = ReportType.JoinedCorporation;
        }

        public CorporationRequestApprovedReport(MemberCorporationInfo corporationInfo) :
            this()
        {
            CorporationInfo = corporationInfo;
        }

        [Key(3)]
        public MemberCorporationInfo CorporationInfo { get; set; }
    }
}
