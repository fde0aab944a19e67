/*
 * Adds a messenger group id and a leader id to the public corporation fields.
 */
namespace SA.Shared.Logic.Storable.Corporations {
	public interface IBasicCorporationInfo:IPublicCorporationInfo {
		long MessengerGroupId { get; }

		int LeaderId { get; }

	}
}
