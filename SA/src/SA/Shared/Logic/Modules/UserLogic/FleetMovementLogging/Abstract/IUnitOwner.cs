namespace SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract
{
	/// <summary>
	/// Marks whoever holds units in a fleet movement log entry: a planet, a flight, a building, a
	/// warp slot or a mission reason.
	/// </summary>
	public interface IUnitOwner
	{
	}
}
