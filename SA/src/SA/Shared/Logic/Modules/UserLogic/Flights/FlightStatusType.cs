/*
 * Enumerates flight statuses, with None through Done fixed at values 0 to 6.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public enum FlightStatusType
    {
        None        = 0,
        Initial     = 1,
        ToTarget    = 2,
        Performing  = 3,
        OnMission   = 4,
        ToHome      = 5,
        Done        = 6,
        /// <summary>
        /// Failed, Retreated and Stop take the implicit values 7, 8 and 9.
        /// </summary>
        Failed,
        Retreated,
        Stop,
    }
}
