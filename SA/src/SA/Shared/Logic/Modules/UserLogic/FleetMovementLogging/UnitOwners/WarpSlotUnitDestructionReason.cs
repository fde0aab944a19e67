/*
 * Enumerates warp slot destruction reasons with explicit values from 0 to 2. None is the default
 * value.
 */
namespace SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners
{
	public enum WarpSlotUnitDestructionReason
	{
		None = 0,
		OutOfSlots = 1,
		PartialWarp = 2
	}
}
