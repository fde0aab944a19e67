using MessagePack;
using SA.Shared.Logic.Storable.Corporations;

namespace SA.Shared.Logic.Storable.Reports.Corporations
{
    /// <summary>
    /// A corporation has refused the user's request to join; the keys follow its generated
    /// formatter.
    /// </summary>
    [MessagePackObject(false)]
    public sealed class CorporationRequestRefusedReport : Report
    {
        public CorporationRequestRefusedReport()
        {
            Type = ReportType.CorporationRequestRefused;
        }

        public CorporationRequestRefusedReport(BasicCorporationInfo corporationInfo) :
            this()
        {
            CorporationInfo = corporationInfo;
        }

        [Key(3)]
        public BasicCorporationInfo CorporationInfo { get; set; }
    }
}
