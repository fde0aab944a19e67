/*
 * Packs a corporation's id, name, flag, tag and league under MessagePack keys 0 to 4. It is the
 * corporation object embedded in the ranking and league entries here.
 */
using MessagePack;
using SA.Shared.Logic.Storable.Corporations;

namespace SA.Shared.Logic.Transferable.Corporations
{
	[MessagePackObject]
	public sealed class PublicCorporationInfo : IPublicCorporationInfo
	{
		[Key(0)]
		public int CorporationId { get; set; }

		[Key(1)]
		public string Name { get; set; }

		[Key(2)]
		public CorporationFlag Flag { get; set; }

		[Key(3)]
		public string Tag { get; set; }

		[Key(4)]
		public int LeagueId { get; set; }
	}
}
