/*
 * A player in a league ranking, with name, corporation and avatar. It supplies keys for
 * LeagueEntity's abstract members, so Points reads the serialized Power at key 2 and RankPosition
 * reads LeaguePosition at key 4.
 */
using MessagePack;
using SA.Shared.Logic.Transferable.Corporations;

namespace SA.Shared.Logic.Transferable
{
	[MessagePackObject]
	public sealed class LeagueUser : LeagueEntity
	{
		[Key(0)]
		public string Name { get; set; }

		[Key(1)]
		public PublicCorporationInfo Corporation { get; set; }

		[Key(2)]
		public override long Power { get; set; }

		[Key(3)]
		public override int LeagueId { get; set; }

		[Key(4)]
		public override int LeaguePosition { get; set; }

		[Key(5)]
		public override int Id { get; set; }

		[Key(6)]
		public override int Offset { get; set; }

		[Key(7)]
		public string AvatarUrl { get; set; }
	}
}
