/*
 * Kinds of entities a report can hold, implicitly numbered from None 0 to ShipsInBunkerCount 10.
 */
namespace SA.Shared.Logic.Storable.Reports {
	public enum ReportEntityType {
		None = 0x0,
		Resources,
		UnitsCount,
		Ships,
		DefenceUnits,
		Buildings,
		Technologies,
		Boosts,
		BackupFleets,
		FleetsInFlight,
		ShipsInBunkerCount
	}
}
