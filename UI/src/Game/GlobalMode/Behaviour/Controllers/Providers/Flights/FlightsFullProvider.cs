/*
 * Shows fleet lines for every fleet with no limit on their number, and forwards each view
 * rectangle to the flights request controller. Enter sets the line mode and then listens to the
 * starting rectangle, so data is requested right away.
 */
using Game.GlobalMode.Behaviour.Controllers.Providers.Base;
using Game.GlobalMode.Visual.Fleets;
using UnityEngine;

namespace Game.GlobalMode.Behaviour.Controllers.Providers.Flights
{
    public class FlightsFullProvider : BaseFlightsProvider
    {
        private readonly FlightsRequestsController _requestController;

        public FlightsFullProvider(FleetLineController fleetLineController, FlightsRequestsController requestController,
            FleetVisualController fleetVisualController) : base(MapProviderType.FlightsFull, fleetLineController, fleetVisualController)
        {
            _requestController = requestController;
        }

        public override void Enter(Rect rect)
        {
            base.Enter(rect);
            // Unlike FlightsFullLimitedProvider, no line limit is passed here.
            SetFleetLineViewMode(FleetLineViewMode.All);
            UpdateViewRect(rect);
        }

        public override void UpdateViewRect(Rect tiledRect)
        {
            // Every view update goes to TryListenToRect.
            _requestController.TryListenToRect(tiledRect);
        }
    }
}
