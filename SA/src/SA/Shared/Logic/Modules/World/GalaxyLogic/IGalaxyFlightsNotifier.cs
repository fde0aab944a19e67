/*
 * Receives IFlight additions and removals, as returned per PlanetId by IGalaxy.GetNotifier.
 */
using SA.Shared.Logic.Modules.UserLogic.Flights;

namespace SA.Shared.Logic.Modules.World.GalaxyLogic
{
    public interface IGalaxyFlightsNotifier
    {
        void AddFlight(IFlight flight);

        void RemoveFlight(IFlight flight);
    }
}
