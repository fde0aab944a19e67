using SA.Common.SharedProviders;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    /// <summary>
    /// The mission stage of a rally flight: the fleet waits at the target until the server reports
    /// the result of the joint action, then flies home or is removed (see OnMissionEnded).
    /// </summary>
    public sealed partial class RallyFlight
    {
        private void StartMission()
        {
            // Registration follows the travelling legs; OnMissionEnded registers the way home.
            UnregisterFlight();
            Status = FlightStatusType.OnMission;
        }

        public bool OnActionPerformed(FlightActionResult result, bool impossible)
        {
            if (Status != FlightStatusType.OnMission)
            {
                SharedLogs.Instance.LogError($"Rally flight {Id} of user {User.Id} got action result {result} in status {Status}");
                return false;
            }

            ActionResult = result;
            OnMissionEnded();
            return true;
        }
    }
}
