/*
 * Limits fleet lines to the player's own and allied fleets, without requesting any flight data by
 * area.
 */
using Game.GlobalMode.Behaviour.Controllers.Providers.Base;
using Game.GlobalMode.Visual.Fleets;

namespace Game.GlobalMode.Behaviour.Controllers.Providers.Flights
{
    public class FlightsOwnAlliesProvider : BaseFlightsProvider
    {
        public FlightsOwnAlliesProvider(FleetLineController fleetLineController, FleetVisualController fleetVisualController) : base(MapProviderType.FlightsOwnAllies, fleetLineController, fleetVisualController)
        {
        }

        /// <summary>
        /// Overrides the Enter without a rectangle and makes no view request, so this mode only
        /// switches the fleet line view.
        /// </summary>
        public override void Enter()
        {
            base.Enter();
            SetFleetLineViewMode(FleetLineViewMode.OwnAllies);
        }
    }
}
