using MessagePack;
using SA.Shared.Logic.Commands.Cheats.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SA.Shared.Logic.Commands.Cheats
{
    // This is the cheat response for the instant return of fleets. This will bring back all fleets for a user.
    // It will return all possible fleets and deny all not possible with a return error.
    [MessagePackObject]
    public sealed class Cheat_InstantReturnFleets : Cheat_EntityBaseCmd
    {
        
        public Cheat_InstantReturnFleets()
        {
        }

        public override VoidResult Execute(User user)
        {
            var baseResult = base.Execute(user);
            if (baseResult.Failure)
                return baseResult;

            // Iterate over all flights and return them
            var results = new List<VoidResult>();
            // The flights are copied into an array first, because an instant return may remove a
            // flight from the collection during the loop.
            foreach (Flight flight in user.Flights.Flights.Cast<Flight>().ToArray())
            {
                // Every flight is attempted, so one failure does not stop the others from
                // returning.
                VoidResult result = flight.InstantReturn();
                results.Add(result);
            }

            // Check if any of the results were failed
            var errors = results.Where(vr => vr.Failure).ToList();
            if (errors.Any())
            {
                // Combine all errors into one
                StringBuilder errorMessage = new StringBuilder();
                foreach (VoidResult error in errors)
                {
                    // Messages are joined with ", ", which leaves a trailing separator at the end.
                    errorMessage.Append(error);
                    errorMessage.Append(", ");
                }

                // All the failures are reported together under one Unknown code.
                return VoidResult.CreateFailed(Results.ErrorCode.Unknown, errorMessage.ToString());
            }
            
            return Results.ErrorCode.None;
        }

        #region Overrides of Cmd

        /// <summary>
        /// Every error code from this command is treated as a warning.
        /// </summary>
        public override bool IsErrorCodeWarning(Results.ErrorCode originalCode)
        {
            return true;
        }

        #endregion
    }
}
