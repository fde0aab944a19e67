/*
 * Enumerates flight events with explicit values. ToTarget has the highest value, 4, above
 * ToTargetDone at 1.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public enum FlightEventType
    {
        None       = 0,
        ToTargetDone = 1,
        ToHome     = 2,
        ToHomeDone = 3,
        ToTarget   = 4,
    }
}
