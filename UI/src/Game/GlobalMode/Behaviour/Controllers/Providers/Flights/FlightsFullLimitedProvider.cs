/*
 * Shows fleet lines for all fleets, with a count limit taken from the client parameters, and asks
 * the flights request controller to listen to the visible area. Enter sets the line mode and then
 * listens to the starting rectangle. Each later view update only forwards the rectangle to
 * TryListenToRect.
 */
using Game.GlobalMode.Behaviour.Controllers.Providers.Base;
using Game.GlobalMode.Visual.Fleets;
using SA.Shared.Client;
using UnityEngine;

namespace Game.GlobalMode.Behaviour.Controllers.Providers.Flights
{
    public class FlightsFullLimitedProvider : BaseFlightsProvider
    {
        private readonly FlightsRequestsController _requestController;

        public FlightsFullLimitedProvider(FleetLineController fleetLineController, FlightsRequestsController requestController, FleetVisualController fleetVisualController) : base(MapProviderType.FlightsFullLimited, fleetLineController, fleetVisualController)
        {
            _requestController = requestController;
        }

        public override void Enter(Rect rect)
        {
            base.Enter(rect);
            // FlightsLimitOnAverageZoom caps how many lines this mode shows. This is the only
            // difference from FlightsFullProvider.
            SetFleetLineViewMode(FleetLineViewMode.All, ClientGameParams.Instance.FlightsLimitOnAverageZoom);
            UpdateViewRect(rect);
        }

        public override void UpdateViewRect(Rect tiledRect)
        {
            // No local state changes here; the request controller decides what to do with the
            // rectangle.
            _requestController.TryListenToRect(tiledRect);
        }
    }
}
