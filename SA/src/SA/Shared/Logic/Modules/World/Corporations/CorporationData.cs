/*
 * Bundles a corporation's details for a member into one MessagePack object keyed by number. These
 * are the corporation, the member's entries, pending join requests and flight reports.
 */
using MessagePack;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Storable.Reports.Flight;
using SA.Shared.Logic.Transferable.Corporations;

namespace SA.Shared.Logic.Modules.World.Corporations
{
    [MessagePackObject(false)]
    public sealed class CorporationData
    {
        public CorporationData() { }

        /// <summary>
        /// Parameter order differs from key order: userMemberInfo goes to key 2 and fullMemberInfo
        /// to key 1. Both flight report arrays stay null here and are set only through their
        /// properties.
        /// </summary>
        public CorporationData(MemberCorporationInfo corporationInfo,
                               UserCorporationMemberInfo userMemberInfo,
                               CorporationMemberInfo fullMemberInfo,
                               CorporationApplicationRequest[] corporationApplicationRequests)
        {
            CorporationInfo = corporationInfo;
            MemberInfo = userMemberInfo;
            FullMemberInfo = fullMemberInfo;
            CorporationApplicationRequests = corporationApplicationRequests;
        }

        [Key(0)]
        public MemberCorporationInfo CorporationInfo { get; set; }

        [Key(1)]
        public CorporationMemberInfo FullMemberInfo { get; set; }

        [Key(2)]
        public UserCorporationMemberInfo MemberInfo { get; set; }

        [Key(3)]
        public CorporationApplicationRequest[] CorporationApplicationRequests { get; set; }

        [Key(4)]
        public FlightReportInfo[] CorporationFlights { get; set; }

        [Key(5)]
        public FlightReportInfo[] CorporationForeignFlights { get; set; }
    }
}
