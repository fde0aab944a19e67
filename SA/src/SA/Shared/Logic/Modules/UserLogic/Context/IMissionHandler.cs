/*
 * Carries out the mission of a single Flight.
 */
using SA.Shared.Logic.Modules.UserLogic.Flights;

namespace SA.Shared.Logic.Modules.UserLogic.Context {
    public interface IMissionHandler {
        void HandleMission(Flight flight);
    }
}
