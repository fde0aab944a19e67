/*
 * Gives a flight's id, its start and end times, and its home and target PlanetId. IFlight builds
 * on this interface.
 */
using System;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public interface IFlightBasicInfo
    {
        int        Id                  { get; }
        DateTime    TimeFlightStarted  { get; }
        DateTime    TimeFlightEnded    { get; }
        PlanetId   HomePlanetId        { get; }
        PlanetId   TargetPlanetId      { get; }
    }
}
