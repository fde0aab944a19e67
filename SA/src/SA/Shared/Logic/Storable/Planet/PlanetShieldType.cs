/*
 * Planet shield kinds, implicitly numbered: None 0, Novice 1, Bought 2.
 */
namespace SA.Shared.Logic.Storable.Planet {
	public enum PlanetShieldType {
		None = 0x0,
		Novice
        , Bought
    }
}
