/*
 * Extends the basic flight info with a status, a fake flag, a unit count and a mission. ToInfo
 * converts the flight into a FlightInfoBase.
 */
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public interface IFlight : IFlightBasicInfo
    {
        FlightStatusType Status        { get; }
        bool             Fake          { get; }
        int              UnitsCount    { get; }
        FlightMissionType Mission      { get; }

        FlightInfoBase ToInfo();
    }
}
