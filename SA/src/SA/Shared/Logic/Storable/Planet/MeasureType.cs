/*
 * How a value is measured: None 0, Percentage 1 or Time 2.
 */
namespace SA.Shared.Logic.Storable.Planet {
	public enum MeasureType {
		None = 0x0,
		Percentage = 0x1,
		Time = 0x2
	}
}
