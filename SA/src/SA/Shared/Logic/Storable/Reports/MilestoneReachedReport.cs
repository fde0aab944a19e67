/*
 * Daily-event report for a reached milestone, adding its index, the points gained and their source
 * at keys 7 to 9.
 */
using System;
using MessagePack;

namespace SA.Shared.Logic.Storable.Reports
{
    [MessagePackObject(false)]
    public sealed class MilestoneReachedReport : BaseDailyEventReport
    {
        [Key(7)] public int MilestoneIndex;

        [Key(8)] public long GainedPoints;

        [Key(9)] public string PointsSource;

        public MilestoneReachedReport() { Type = ReportType.MilestoneReached; }
    }
}
