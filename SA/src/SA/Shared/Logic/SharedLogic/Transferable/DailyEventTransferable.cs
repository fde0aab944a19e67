/*
 * Describes a daily event by id and start time and orders events so the earliest start comes
 * first. The personal subclass adds the player's league, unique id, ranking entry, milestones and
 * rewards. Its MessagePack keys start at 2 because the base keys 0 and 1 share the same array.
 */
using System;
using MessagePack;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Transferable;

namespace SA.Shared.Logic.SharedLogic.Transferable
{
	[MessagePackObject]
	public class DailyEventTransferable : IComparable<DailyEventTransferable>
	{
		[Key(0)]
		public int EventId { get; set; }

		[Key(1)]
		public DateTime StartTime { get; set; }

		/// <summary>
		/// Two events with the same EventId count as equal even if their start times differ. A null
		/// argument ranks below this instance, and otherwise the earlier StartTime wins.
		/// </summary>
		public int CompareTo(DailyEventTransferable other)
		{
			if (ReferenceEquals(this, other))
				return 0;

			if (ReferenceEquals(null, other))
				return 1;

			if (EventId == other.EventId)
				return 0;

			var comparison = StartTime.CompareTo(other.StartTime);

			// Equal start times with different ids are ordered by id, so the ordering stays
			// symmetric.
			if (comparison is 0)
				comparison = EventId.CompareTo(other.EventId);

			return comparison;
		}
	}
	
	[MessagePackObject]
	public sealed class PersonalDailyEventTransferable : DailyEventTransferable
	{
		[Key(2)]
		public int LeagueId { get; set; }

		[Key(3)]
		public Guid UniqueId { get; set; }

		[Key(4)]
		public RankingEntity EntityInfo { get; set; }

		[Key(5)]
		public EventLeagueMilestones[] Milestones { get; set; }

		[Key(6)]
		public EventLeagueRewards[] Rewards { get; set; }
	}
}
