/*
 * Corporation member ranks, implicitly numbered: None 0, Leader 1, Member 2, Admiral 3.
 */
namespace SA.Shared.Logic.Storable.Corporations {
	public enum CorporationRank {
		None = 0,
		Leader,
		Member,
		Admiral,
	}
}
