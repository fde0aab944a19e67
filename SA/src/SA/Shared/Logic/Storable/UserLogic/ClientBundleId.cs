/*
 * Client app bundle identifiers with explicit, gapped values: 10, 11, 12 and 20.
 */
namespace SA.Shared.Logic.Storable.UserLogic {
	public enum ClientBundleId {
		None = 0x0,
		GoogleGlobalStrategy = 0xA,
		GoogleMmoStrategy = 0xB,
		GoogleMmoRts = 0xC,
		AppleStellarAge = 0x14
	}
}
