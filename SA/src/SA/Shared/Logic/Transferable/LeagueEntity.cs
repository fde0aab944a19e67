/*
 * League ranking entry that maps the ranking's Points onto Power and RankPosition onto
 * LeaguePosition. Subclasses therefore serialize only Power and LeaguePosition, and the aliases
 * stay out of MessagePack.
 */
using MessagePack;

namespace SA.Shared.Logic.Transferable
{
	public abstract class LeagueEntity : RankingEntity
	{
		[IgnoreMember]
		public override long Points
		{
			get => Power;
			set => Power = value;
		}

		[IgnoreMember]
		public override int RankPosition
		{
			get => LeaguePosition;
			set  => LeaguePosition = value;
		}

		[IgnoreMember]
		public abstract long Power { get; set; }

		[IgnoreMember]
		public abstract int LeagueId { get; set; }

		[IgnoreMember]
		public abstract int LeaguePosition { get; set; }
	}
}
