/*
 * Enumerates flight action outcomes with fixed values from 0 to 3. None is the default value.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public enum FlightActionResult
    {
        None           = 0,
        ReturnNoAction = 1,
        DefeatNoReturn = 2,
        WinReturn      = 3,
    }
}
