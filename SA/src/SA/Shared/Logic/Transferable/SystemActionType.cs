/*
 * System actions on state, shields and planets, implicitly numbered from None 0 to
 * Shield_Deactivate_One 8.
 */
namespace SA.Shared.Logic.Transferable {
	public enum SystemActionType {
		None = 0x0,
		StateReset,
		StateRemoval,
		DeactivateAllShields,
		DeactivateMyShield,
		PlanetClear,
		PlanetRemove,
		Shield_Deactivate_All,
		Shield_Deactivate_One,
	}
}
