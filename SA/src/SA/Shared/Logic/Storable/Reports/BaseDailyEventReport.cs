/*
 * Base for daily-event reports, holding event id, league, points and a Guid at MessagePack keys 3
 * to 6.
 */
using System;
using MessagePack;

namespace SA.Shared.Logic.Storable.Reports
{
    public abstract class BaseDailyEventReport : Report
    {
        [Key(3)] public int EventId;

        [Key(4)] public int League;

        [Key(5)] public long Points;
        [Key(6)] public Guid UniqueId;
    }
}
