/*
 * Declares one logging method that takes a unit owner and its fleet move info.
 */
namespace SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract
{
	public interface IFleetMovementLogger
	{
		void Log(IUnitOwner owner, FleetMoveInfo fleetMoveInfo);
	}
}
