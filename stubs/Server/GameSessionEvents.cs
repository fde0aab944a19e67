// Stand-in for the game's servers: the game session's daily event helpers (beside the event tops
// of GameSessionUsers.cs): which events the user takes part in, and in which league the user, or
// its corporation in a corporate event, takes part; the milestone and finished-event reports, which
// the shared DailyEventReportHandler applies to the user's copy (it pays the rewards) before they go
// to the client (or wait for its next login).
using System;
using System.Linq;
using SA.Shared.Logic.Modules.UserLogic.Reports;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Reports;

namespace StandInServer
{
    public sealed partial class GameSession
    {
        /// <summary>
        /// A corporate event counts its corporations: a user outside one takes no part (the client
        /// has no league to show it in).
        /// </summary>
        private bool TakesPart(EventParams eventParams)
        {
            return !eventParams.Corporate || (_account != null && _corporations.OfUser(_account.Id) != null);
        }

        /// <summary>
        /// The user's league by its power; in a corporate event its corporation's league (0
        /// outside a corporation).
        /// </summary>
        private int EventLeague(EventParams eventParams)
        {
            var user = _account?.GetUser(_world);
            if (user == null)
                return 0;
            if (!eventParams.Corporate)
                return LeaguesParams.Instance.GetUserLeague(user.Power);
            var corporation = _corporations.OfUser(_account.Id);
            return corporation == null ? 0 : MemberInfo(corporation).LeagueId;
        }

        /// <summary>
        /// Each milestone of the league that the points just gained carried the user's points (its
        /// corporation's in a corporate event) past: the user (every member of the corporation) gets
        /// the milestone report.
        /// </summary>
        private void ReachMilestones(EventSchedule.Start start, Guid eventId, long gained, string source)
        {
            var row = EventEntity(start.Params, eventId);
            if (row == null)
                return;
            var points = row.Points;
            var league = EventLeague(start.Params);
            var milestones = start.Params.Milestones?.FirstOrDefault(m => m.LeagueId == league)?.Milestones ?? new EventMilestone[0];
            var accounts = start.Params.Corporate ? _corporations.OfUser(_account.Id).Members.Keys.Select(AccountById) : new[] { _account };
            for (var index = 0; index < milestones.Length; index++)
            {
                if (milestones[index].PointsCount <= points - gained || milestones[index].PointsCount > points)
                    continue;
                foreach (var account in accounts.Where(a => a?.GetUser(_world) != null))
                {
                    var report = new MilestoneReachedReport
                    {
                        EventId = start.Params.EventId, League = league, Points = points, UniqueId = eventId,
                        MilestoneIndex = index, GainedPoints = gained, PointsSource = source,
                    };
                    new DailyEventReportHandler(account.GetUser(_world)).Apply(report);
                    Deliver(account, report);
                }
                Log.Write("game", "event " + start.Params.EventId + ": milestone " + index + " (" + milestones[index].PointsCount + " points) of league " + league + " reached");
            }
        }

        /// <summary>
        /// Once an event has ended, the user with a row in its top (its own, or its corporation's in
        /// a corporate event) gets the finished report with its place there, once; a user away at
        /// the end gets it at its next login.
        /// </summary>
        private void FinishEvents()
        {
            var now = DateTime.UtcNow;
            foreach (var start in EventSchedule.Starts(now).Where(s => s.Time.AddMinutes(s.Params.DurationM) <= now))
            {
                var id = EventSchedule.UniqueId(start);
                var row = EventEntity(start.Params, id);
                if (row == null || !_account.FinishedEvents.Add(id))
                    continue;
                var report = new DailyEventFinishedReport
                {
                    EventId = start.Params.EventId, League = EventLeague(start.Params), Points = row.Points, UniqueId = id,
                    RankingPosition = row.RankPosition,
                };
                new DailyEventReportHandler(_account.GetUser(_world)).Apply(report);
                Deliver(_account, report);
                Log.Write("game", "event " + start.Params.EventId + " finished: user " + _account.Id + " place " + (row.RankPosition + 1) + " of league " + report.League);
            }
        }
    }
}
