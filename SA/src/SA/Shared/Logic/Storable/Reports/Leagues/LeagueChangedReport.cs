/*
 * Abstract base of the user and corporation league-change reports, storing previous league, new
 * league and LeagueEntityId at keys 3–5, after Report's keys 0–2.
 */
using MessagePack;

namespace SA.Shared.Logic.Storable.Reports.Leagues {
    public abstract class LeagueChangedReport : Report {
        [Key(3)] public int PreviousLeagueId;
        [Key(4)] public int NewLeagueId;
        [Key(5)] public int LeagueEntityId;

        protected LeagueChangedReport(ReportType reportType) {
            Type = reportType;
        }
    }
}
