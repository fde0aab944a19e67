using System;
using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;

namespace SA.Shared.Logic.Commands
{
    /// <summary>
    /// Sends units of the home planet to join a corporation rally. Like CreateRallyCmd it takes
    /// the units off the planet into a new fleet; the rally itself is run by the server.
    /// </summary>
    [MessagePackObject]
    public sealed class JoinRallyCmd : FleetFlightCmdBase, ICommandWithDataResult<FleetFlightCmdBase.BasicFlight>
    {
        public JoinRallyCmd()
        {
        }

        [Key(1)]
        public Guid RallyId { get; set; }

        public override VoidResult Validate(User user)
        {
            if (RallyId == Guid.Empty)
            {
                LogInvalidArgs(user);
                return VoidResult.CreateFailedValidation(ErrorCode.ParameterNotProvided, nameof(RallyId));
            }

            var unitsValidationResult = Units.AreValid();
            if (unitsValidationResult.Failure)
            {
                LogInvalidArgs(user);
                return VoidResult.CreateFailedValidation(unitsValidationResult.ErrorCode, unitsValidationResult.Message);
            }

            return ErrorCode.None;
        }

        public DataResult<BasicFlight> ExecuteWithData(User user)
        {
            var executeResult = Execute(user);
            if (executeResult.Failure)
            {
                return executeResult;
            }

            return CreateFleet(user);
        }
    }
}
