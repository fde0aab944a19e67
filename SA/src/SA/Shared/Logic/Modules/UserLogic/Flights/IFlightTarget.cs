/*
 * Names a flight target by its PlanetId.
 */
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public interface IFlightTarget
    {
        PlanetId PlanetId { get; }
    }
}
