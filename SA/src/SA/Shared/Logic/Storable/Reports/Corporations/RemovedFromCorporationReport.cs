/*
 * A report recording removal from a corporation, with the corporation's basic info at key 3 and
 * the removal reason at key 4. The two-argument constructor chains to the parameterless one, so
 * Type is set before the two values are stored.
 */
using MessagePack;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Storable.Corporations;

namespace SA.Shared.Logic.Storable.Reports.Corporations
{
    [MessagePackObject(false)]
    public sealed class RemovedFromCorporationReport : Report
    {
        public RemovedFromCorporationReport()
        {
            Type = ReportType.RemovedFromCorporation;
        }

        public RemovedFromCorporationReport(BasicCorporationInfo corporationInfo,
            CorporationMemberRemovalReason reason) :
            this()
        {
            CorporationInfo = corporationInfo;
            Reason = reason;
        }

        [Key(3)]
        public BasicCorporationInfo CorporationInfo { get; set; }

        [Key(4)]
        public CorporationMemberRemovalReason Reason { get; set; }
    }
}
