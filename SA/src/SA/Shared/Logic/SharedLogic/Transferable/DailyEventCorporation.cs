/*
 * Carries a corporation's entry in a daily event ranking for MessagePack.
 */
using MessagePack;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Transferable.Corporations;

namespace SA.Shared.Logic.SharedLogic.Transferable
{
	[MessagePackObject]
	public sealed class DailyEventCorporation : RankingEntity
	{
		[Key(0)]
		public PublicCorporationInfo Info { get; set; }

		[Key(1)]
		public int CorporationId { get; set; }

		/// <summary>
		/// Id is kept out of the serializer because CorporationId at key 1 holds the same value, so
		/// ranking code that writes Id updates the corporation id.
		/// </summary>
		[IgnoreMember]
		public override int Id
		{
			get => CorporationId;
			set => CorporationId = value;
		}

		[Key(2)]
		public override long Points { get; set; }

		[Key(3)]
		public override int RankPosition { get; set; }

		[Key(4)]
		public override int Offset { get; set; }
	}
}
