/*
 * Notice describing a participant's standing change in a daily event: a unique id, total and
 * gained points, position, league, the entities overtaken and a next participant.
 */
using System;
using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Transferable.Notices.Abstract;

namespace SA.Shared.Logic.Transferable.Notices
{
    [MessagePackObject]
    public sealed class DailyEventPlaceChangedNotice : Notice
    {
        public DailyEventPlaceChangedNotice()
        {
        }

        [Key(0)]
        public Guid UniqueId { get; set; }

        [Key(1)]
        public long Points { get; set; }

        [Key(2)]
        public long GainedPoints { get; set; }

        [Key(3)]
        public int Position { get; set; }

        [Key(4)]
        public int League { get; set; }

        /// <summary>
        /// Elements are RankingEntity union values, so each keeps its concrete subclass across
        /// serialization; the list may be null or empty.
        /// </summary>
        [Key(5)]
        public List<RankingEntity> OvertakenParticipants { get; set; }

        [Key(6)]
        public RankingEntity NextParticipant { get; set; }
    }
}
