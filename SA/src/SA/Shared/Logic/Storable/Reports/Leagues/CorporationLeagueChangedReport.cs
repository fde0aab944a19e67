/*
 * Corporation variant of the league-change report. It only passes CorporationLeagueChanged to the
 * base constructor, which stores it as Type.
 */
using MessagePack;

namespace SA.Shared.Logic.Storable.Reports.Leagues {
    [MessagePackObject]
    public sealed class CorporationLeagueChangedReport : LeagueChangedReport {
        public CorporationLeagueChangedReport() : base(ReportType.CorporationLeagueChanged) {
        }
    }
}
