/*
 * Read-only public corporation identity: a numeric id, name, tag and flag.
 */
namespace SA.Shared.Logic.Storable.Corporations {
	public interface IPublicCorporationInfo {
		int CorporationId { get; }

		string Name { get; }

		string Tag { get; }

		CorporationFlag Flag { get; }
	}
}
