/*
 * Base for map providers that show fleet flights. It switches the fleet visual object and the
 * fleet line groups between three view modes.
 */
using Game.GlobalMode.Visual.Fleets;

namespace Game.GlobalMode.Behaviour.Controllers.Providers.Base
{
    public abstract class BaseFlightsProvider : BaseMapProvider
    {
        public enum FleetLineViewMode
        {
            None, All, OwnAllies
        }

        private FleetVisualController _fleetVisualController;
        private readonly FleetLineController _fleetLineController;

        protected BaseFlightsProvider(MapProviderType type, FleetLineController fleetLineController, FleetVisualController fleetVisualController) : base(type)
        {
            _fleetLineController = fleetLineController;
            _fleetVisualController = fleetVisualController;
        }

        protected void EnableVisuals(bool enable)
        {
            // Turns the whole FleetVisualController GameObject on or off.
            _fleetVisualController.gameObject.SetActive(enable);
        }

        /// <summary>
        /// limit goes straight to SetLimit in every mode, and -1 is its default.
        /// </summary>
        protected void SetFleetLineViewMode(FleetLineViewMode mode, int limit = -1)
        {
            switch (mode)
            {
                // All shows the fleet visuals plus the unimportant-enemy and ally line groups.
                case FleetLineViewMode.All:
                {
                    EnableVisuals(true);
                    _fleetLineController.SetLimit(limit);
                    _fleetLineController.ToggleVisibility(FleetLineGroupType.EnemyUnimportant, true);
                    _fleetLineController.ToggleVisibility(FleetLineGroupType.Ally, true);
                    break;
                }
                // OwnAllies hides the fleet visuals and the unimportant-enemy group.
                case FleetLineViewMode.OwnAllies:
                {
                    EnableVisuals(false);
                    _fleetLineController.SetLimit(limit);
                    _fleetLineController.ToggleVisibility(FleetLineGroupType.Ally, mode == FleetLineViewMode.All);
                    _fleetLineController.ToggleVisibility(FleetLineGroupType.EnemyUnimportant, false);
                    break;
                }
                case FleetLineViewMode.None:
                {
                    // None hides the visuals and clears all lines, then returns early, so the
                    // dirty flag below is not set.
                    EnableVisuals(false);
                    _fleetLineController.ClearAllLines();
                    _fleetLineController.SetLimit(limit);
                    return;
                }
            }

            // Reached only after All and OwnAllies, marking the line controller dirty after the
            // visibility change.
            FleetLineController.IsDirty = true;
        }
    }
}
