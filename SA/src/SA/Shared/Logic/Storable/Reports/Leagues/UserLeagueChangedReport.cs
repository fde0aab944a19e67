/*
 * User variant of the league-change report. It only passes UserLeagueChanged to the base
 * constructor, which stores it as Type.
 */
using MessagePack;

namespace SA.Shared.Logic.Storable.Reports.Leagues {
    [MessagePackObject]
    public sealed class UserLeagueChangedReport : LeagueChangedReport {
        public UserLeagueChangedReport() : base(ReportType.UserLeagueChanged) {
        }
    }
}
