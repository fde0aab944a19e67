/*
 * Carries a player's entry in a daily event ranking, with name, corporation, avatar and league for
 * display. Id forwards to UserId, so the ranking base type's id and the serialized key 2 are one
 * value.
 */
using MessagePack;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Transferable.Corporations;

namespace SA.Shared.Logic.SharedLogic.Transferable
{
	[MessagePackObject]
	public sealed class DailyEventUser : RankingEntity
	{
		[Key(0)]
		public string Name { get; set; }

		[Key(1)]
		public PublicCorporationInfo Corporation { get; set; }

		[Key(2)]
		public int UserId { get; set; }

		[IgnoreMember]
		public override int Id
		{
			get => UserId;
			set => UserId = value;
		}

		[Key(3)]
		public override long Points { get; set; }

		[Key(4)]
		public override int RankPosition { get; set; }

		[Key(5)]
		public override int Offset { get; set; }

		[Key(6)]
		public string AvatarUrl { get; set; }

		[Key(7)]
		public int LeagueId { get; set; }
	}
}
