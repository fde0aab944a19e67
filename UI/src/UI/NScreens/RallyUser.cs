using System;
using System.Collections.Generic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.UserLogic;

namespace UI.NScreens
{
    /// <summary>
    /// One participant of a rally: the planet it flies from, the fleet it has chosen with that
    /// fleet's flight time and power, and its rally state.
    /// </summary>
    public class RallyUser
    {
        public event Action StateChanged = () => { };

        public RallyUser(GalaxyPlanet planet)
        {
            Planet = planet;
        }

        public GalaxyPlanet Planet { get; private set; }
        public string AvatarUrl { get { return Planet.AvatarUrl; } }
        public RallyUserState State { get; private set; }
        public List<UnitInfo> Fleet { get; private set; }
        public float FlightTime { get; private set; }
        public long Power { get; private set; }
        public bool HasFleet { get { return Fleet != null && Fleet.Count > 0; } }

        public void SetFleet(List<UnitInfo> fleet, float flightTime, long power)
        {
            Fleet = fleet;
            FlightTime = flightTime;
            Power = power;
        }

        public void SetState(RallyUserState state)
        {
            State = state;
            StateChanged();
        }

        /// <summary>
        /// Drops the chosen fleet and returns the user to NoInfo.
        /// </summary>
        public void Reset()
        {
            Fleet = null;
            FlightTime = 0;
            Power = 0;
            SetState(RallyUserState.NoInfo);
        }
    }
}
