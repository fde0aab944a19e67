/*
 * Combines the current planet's fleet with its bunker building's fleet into one unit container,
 * leaving out Defense and Plasma units, and applies change events from both source containers to
 * it. The constructor builds the container and then subscribes to the source containers that are
 * observable. Every read of FullFleet rebuilds the container from the sources, so a caller gets a
 * new instance each time. Uninit removes the handlers and drops the container.
 */
using System;
using System.Linq;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using static SA.Shared.Logic.Modules.UserLogic.Flights.Fleet;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;

namespace UI.NScreens.NFleetSendScreen
{
    public class FullFleetProvider
    {
        /// <summary>
        /// Resolved once, when the provider is created; every later rebuild and subscription uses
        /// this same planet.
        /// </summary>
        private readonly UserPlanet _currentPlanet = GameClient.Instance.User.Planets.Planet;

        private UnitContainer _fullFleet;

        public FullFleetProvider()
        {
            GetFleet();

            Subscribe();
        }

        public UnitContainer FullFleet
        {
            get
            {
                // Rebuilding on each read means the result matches the source fleets as they are
                // at the moment of the read.
                GetFleet();
                return _fullFleet;
            }
        }

        public void Uninit()
        {
            Unsubscribe();
            _fullFleet = null;
        }

        private void GetFleet()
        {
            // Each unit is copied into a new Unit, so changing counts in the combined container
            // does not touch the planet's own unit objects.
            _fullFleet = new ObservableUnitContainer(_currentPlanet.Fleet.Units
                .Where(z => z.Params.Category != UnitParams.CategoryType.Defense &&
                            z.Params.Category != UnitParams.CategoryType.Plasma)
                .Select(u => new Unit(u.Params, u.Count)).ToList());

            // This container is only a temporary holder; its Units are what get added onto the
            // combined fleet.
            var buildingUnits = new UnitContainer(_currentPlanet.BunkerBuilding.Fleet.Units
                .Where(z => z.Params.Category != UnitParams.CategoryType.Defense &&
                            z.Params.Category != UnitParams.CategoryType.Plasma)
                .Select(u => new Unit(u.Params, u.Count)).ToList());

            _fullFleet.AddUnits(buildingUnits.Units);
        }

        private void Subscribe()
        {
            var fleetUnits = _currentPlanet.Fleet.UnitContainer as ObservableUnitContainer;
            if (fleetUnits == null) return;

            fleetUnits.UnitChangedEvent += ModifyUnitCount;

            var bunkerUnits = _currentPlanet.BunkerBuilding.Fleet.UnitContainer as ObservableUnitContainer;
            if (bunkerUnits == null) return;

            bunkerUnits.UnitChangedEvent += ModifyUnitCount;
        }

        private void Unsubscribe()
        {
            var fleetUnits = _currentPlanet.Fleet.UnitContainer as ObservableUnitContainer;
            if (fleetUnits == null) return;

            fleetUnits.UnitChangedEvent -= ModifyUnitCount;

            var bunkerUnits = _currentPlanet.BunkerBuilding.Fleet.UnitContainer as ObservableUnitContainer;
            if (bunkerUnits == null) return;

            bunkerUnits.UnitChangedEvent -= ModifyUnitCount;
        }

        private void ModifyUnitCount(ObservableUnitContainer.UnitChangedEventArgs args)
        {
            // Uses the same category filter as GetFleet, so excluded types never reach the
            // combined container through events either.
            if (args.UnitParams.Category == UnitParams.CategoryType.Plasma ||
                args.UnitParams.Category == UnitParams.CategoryType.Defense)
            {
                return;
            }

            _fullFleet.ModifyUnitAmount(args.UnitParams, args.Count);
        }
    }
}
