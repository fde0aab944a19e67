/*
 * Describes a fleet's flight with its user and its action result. OnActionPerformed takes a result
 * and an impossible flag and returns a bool.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public interface IFleetFlight
    {
        Fleet            Fleet        { get; }
        FlightActionResult ActionResult { get; }
        User             User         { get; }

        bool OnActionPerformed(FlightActionResult result, bool impossible);
    }
}
