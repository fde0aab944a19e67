using System.Linq;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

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

        /// <summary>
        /// As for a fleet flight: the units taken from the bunker go back to the bunker first,
        /// and the rest of the fleet to the planet.
        /// </summary>
        private void AddFleetToUserPlanet(PlanetId planetId)
        {
            var userPlanet = User.Planets.Planet;
            if (TakenFromBunker.Any())
            {
                var bunkerBuilding = userPlanet.BunkerBuilding;
                if (bunkerBuilding.ValidateAdd(TakenFromBunker).Failure ||
                    bunkerBuilding.Fleet.AddFleet(Fleet, TakenFromBunker).Failure)
                {
                    SharedLogs.Instance.LogError($"Failed to take fleet from rally flight {Id} for bunker");
                }
            }

            userPlanet.AddFleet(Fleet);
        }
    }
}
