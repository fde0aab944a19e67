/*
 * Daily-event report for a finished event, adding the ranking position at key 7 after the base
 * keys.
 */
using System;
using MessagePack;

namespace SA.Shared.Logic.Storable.Reports
{
    [MessagePackObject(false)]
    public sealed class DailyEventFinishedReport : BaseDailyEventReport
    {
        [Key(7)] public int RankingPosition;

        public DailyEventFinishedReport() { Type = ReportType.DailyEventFinished; }
    }
}
