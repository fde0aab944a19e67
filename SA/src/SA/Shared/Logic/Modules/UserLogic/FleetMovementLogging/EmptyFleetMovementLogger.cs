/*
 * A shared fleet movement logger whose Log discards every call. Instance is the ready-made object
 * to pass around.
 */
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging
{
	public sealed class EmptyFleetMovementLogger : IFleetMovementLogger
	{
		public static readonly EmptyFleetMovementLogger Instance = new EmptyFleetMovementLogger();

		public void Log(IUnitOwner owner, FleetMoveInfo fleetMoveInfo)
		{
		}
	}
}
