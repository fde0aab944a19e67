/*
 * Passes building-upgrade notifications from LocalMapWarnings on to screen listeners through
 * OnBuildingUpgraded. It also turns unit-count changes into a PlanetUnitsCountChanged call. Both
 * subscriptions are added on top of the base monitor's own subscriptions and are removed together
 * with them.
 */
using Client.Monitors;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;

namespace UI.NScreens.ShipyardScreen
{
    public class ShipyardEventsMonitor : GameEventsMonitor
    {
        /// <summary>
        /// Starts with an empty delegate, so raising the event needs no null check when nothing is
        /// attached.
        /// </summary>
        public event System.Action<User, UserPlanet, Construction> OnBuildingUpgraded = delegate { };

        protected override void Subscribe()
        {
            base.Subscribe();
            LocalMapWarnings.BuildingUpgradedEvent += OnBuildingUpgradedEvent;
            LocalMapWarnings.UnitsCountChangedEvent += UnitsCountChanged;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            // The base detach always runs, but the local handlers are removed only when
            // LocalMapWarnings is set.
            if (LocalMapWarnings != null)
            {
                LocalMapWarnings.BuildingUpgradedEvent -= OnBuildingUpgradedEvent;
                LocalMapWarnings.UnitsCountChangedEvent -= UnitsCountChanged;
            }
        }

        /// <summary>
        /// Detaches from the old sources, then reloads values before re-subscribing so handlers
        /// attach to the reloaded sources.
        /// </summary>
        public override void Reconnect()
        {
            Unsubscribe();
            ReloadValues();
            Subscribe();
        }

        private void OnBuildingUpgradedEvent(User user, UserPlanet planet, Construction construction)
        {
            OnBuildingUpgraded(user, planet, construction);
        }

        /// <summary>
        /// The User argument is not used here, and the planet-wide count refresh is left to the
        /// base PlanetUnitsCountChanged. Derived monitors can override this to react differently.
        /// </summary>
        protected virtual void UnitsCountChanged(User obj)
        {
            PlanetUnitsCountChanged();
        }
    }
}
