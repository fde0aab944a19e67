/*
 * Enumerates mission unit owner kinds with explicit values from 0 to 3. None is the default value.
 */
namespace SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners
{
	public enum MissionUnitOwnerType
	{
		None = 0,
		Destruction = 1,
		Warp = 2,
		Resurrection = 3
	}
}
