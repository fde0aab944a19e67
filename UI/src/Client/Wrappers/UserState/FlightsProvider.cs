/*
 * Client view of the user's flights that merges the real flight list with locally added fake
 * flights. Fake flights are added to and removed from both a local list and the galaxy flights
 * store, and each change marks the fleet lines dirty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.GlobalMode.Visual.Fleets;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Utilities;

namespace Client.Wrappers.UserState
{
  public class FlightsProvider
    {
        private readonly ClientUserProvider _userProvider;

        private readonly List<IFlight> _fakeFlights;

        public FlightsProvider(ClientUserProvider userProvider)
        {
            _userProvider = userProvider;
            _fakeFlights = new List<IFlight>();
        }

        /// <summary>
        /// Builds a new list on every call: 3 real flights and 1 fake gives 4 items, fakes last.
        /// Changing it leaves the stored flights alone.
        /// </summary>
        public List<IFlight> CurrentFlights
        {
            get
            {
                var user = GameClient.Instance.User;
                var currentFlights = user.Flights.Flights.ToList();

                if (_fakeFlights.Count > 0)
                {
                    currentFlights.AddRange(_fakeFlights);
                }

                return currentFlights;
            }
        }
        
        public List<IFlight> ForeignAttackFlights
        {
            get
            {
                var clientController = GameClient.Instance;
                var flightsStore = clientController.FlightsStore;
                
                return flightsStore.ForeignAttackFlights;
            }
        }
        
        /// <summary>
        /// The user's own flights count plus the store's interactive count.
        /// </summary>
        public int InteractiveFlightsCount
        {
            get
            {
                var clientController = GameClient.Instance;
                var flightsStore = clientController.FlightsStore;
                
                return clientController.User.Flights.FlightsCount + flightsStore.InteractiveFlightsCount;
            }
        }

        /// <summary>
        /// The event fires before the flight is added, so handlers reading CurrentFlights still see
        /// the list without it.
        /// </summary>
        public void AddFakeFlight(IFlight flight)
        {
            _userProvider.OnFakeFlightAddedEvent(flight);
            _fakeFlights.Add(flight);
            GameClient.Instance.FlightsStore.AddGalaxyFlight(flight);
            FleetLineController.IsDirty = true;
        }
        
        public void RemoveFakeFlight(IFlight flight)
        {
            _fakeFlights.Remove(flight);
            GameClient.Instance.FlightsStore.RemoveGalaxyFlight(flight);
            FleetLineController.IsDirty = true;
        }

        /// <summary>
        /// Empties only the local list; the flights stay in FlightsStore.
        /// </summary>
        public void ClearFakeFlights()
        {
            if (_fakeFlights == null)
            {
                return;
            }

            uLogger.Log("Clearing FakeBattleReport flights: " + _fakeFlights.Count, uLogLevel.Full);
            _fakeFlights.Clear();
        }
    }
}
