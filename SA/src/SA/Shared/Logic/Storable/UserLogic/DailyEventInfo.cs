/*
 * State of a daily event: a store Guid, an event id, a timeline process, points grouped per league
 * and per corporation, reached milestones, and league milestone and reward tables. None of these
 * classes carry MessagePack attributes, and warning 8002 is disabled for the file.
 * CorporateDailyEventPoints and ParticipantLeagueDailyEventPoints both wrap arrays of
 * ParticipantDailyEventPoints, grouped by corporation id and by league respectively.
 */
using System;
using SA.Shared.Logic.Parameters;

#pragma warning disable 8002

namespace SA.Shared.Logic.Storable.UserLogic {
    public sealed class DailyEventInfo {
        public DailyEventInfo() {
        }

        public Guid StoreId { get; set; }
        public int EventId { get; set; }
        public TimelineProcessInfo TimelineProcess { get; set; }
        public ParticipantLeagueDailyEventPoints[] ParticipantsPoints { get; set; }
        public CorporateDailyEventPoints[] UsersPoints { get; set; }
        public ReachedMilestone[] ReachedMilestones { get; set; }
        public EventLeagueMilestones[] Milestones { get; set; }
        public EventLeagueRewards[] Rewards { get; set; }
    }

    public sealed class CorporateDailyEventPoints {
        public int CorporationId;
        public ParticipantDailyEventPoints[] Points;
    }

    public sealed class ParticipantDailyEventPoints {
        public int Id;
        public long Points;
    }

    public sealed class ReachedMilestone {
        public int Id;
        public int Milestone;
    }

    public sealed class ParticipantLeagueDailyEventPoints {
        public int League;
        public ParticipantDailyEventPoints[] ParticipantsPoints { get; set; }
    }
}
