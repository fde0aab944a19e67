/*
 * Recalls one of the user's flights, chosen by FlightId. Validate relies on CanReturnFlight.
 * Execute runs the base execution first, then looks the flight up again and calls Return. A
 * missing flight becomes Flight_NotFound and a refused return becomes Flight_StatusInvalid, and
 * both codes are reported as warnings.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;

namespace SA.Shared.Logic.Commands
{
    [MessagePackObject]
    public sealed class CancelFlightCmd : RemoteFirstCommand
    {
        public CancelFlightCmd() { }

        [Key(0)]
        public int FlightId { get; set; }


        #region Overrides of RemoteFirstCommand

        public override VoidResult Execute(User user)
        {
            var res = base.Execute(user);
            if (res.ErrorCode != ErrorCode.None)
                return res;

            // The flight is looked up afresh at execution; a flight that no longer exists gives
            // Flight_NotFound.
            var flight = user.Flights.GetFlightById(FlightId);
            if (flight == null)
                return VoidResult.CreateFailed(ErrorCode.Flight_NotFound, null);

            var result = flight.Return();
            return result
                ? VoidResult.CreateSuccess(null)
                : VoidResult.CreateFailed(ErrorCode.Flight_StatusInvalid, null);
        }

        public override VoidResult Validate(User user)
        {
            var res = user.Flights.CanReturnFlight(FlightId);
            // ErrorCode.None converts straight to a success result; any other code becomes a
            // validation failure.
            return res == ErrorCode.None
                ? (VoidResult)res
                : VoidResult.CreateFailedValidation(res, null);
        }

        /// <summary>
        /// Does not consult the base: only Flight_NotFound and Flight_StatusInvalid are warnings
        /// for this command, and every other code is not.
        /// </summary>
        public override bool IsErrorCodeWarning(ErrorCode originalCode)
        {
            switch (originalCode)
            {
                case ErrorCode.Flight_NotFound:
                case ErrorCode.Flight_StatusInvalid:
                    return true;
                default:
                    return false;
            }
        }

        #endregion
    }
}
