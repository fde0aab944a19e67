/*
 * Reasons a flight mission cannot proceed; Unknown is 0 and the others are 1 to 4.
 */
namespace SA.Shared.Logic.Storable.Reports.Flight {
	public enum MissionImpossibleCode {
		Unknown = 0x0,
		NoTarget,
		TargetInvalid,
		TargetDestroyed,
		BadTarget,
	}
}
