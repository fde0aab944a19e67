/*
 * Stored report for a flight warning. The constructor fixes Type to Warning, and keys 3 and 4 add
 * the initiating user and the flight after Report's keys 0–2.
 */
using MessagePack;
using SA.Shared.Logic.Storable.Reports.Participants;

namespace SA.Shared.Logic.Storable.Reports.Flight.Warning {
    [MessagePackObject]
    public sealed class WarningReport : Report {
        public WarningReport() {
            Type = ReportType.Warning;
        }

        [Key(3)]
        public UserParticipantInfo InitiatorParticipant { get; set; }
        [Key(4)]
        public FlightReportInfo Flight { get; set; }
    }
}
