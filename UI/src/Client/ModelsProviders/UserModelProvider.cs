/*
 * Gives UI code the current user and planet and raises OnValuesReloaded each time the inherited
 * values reload. A reload happens on construction, on Subscribe and on Reconnect.
 */
using Client.Monitors;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Utilities;

namespace Client.ModelsProviders
{
    public sealed class UserModelProvider : EventsMonitor
    {
        public event System.Action OnValuesReloaded;

        public UserPlanet UserPlanetData
        {
            // Read live from the client's PlanetProvider on every get, not from the reloaded
            // values.
            get => GameClient.Instance.PlanetProvider.UserPlanet;
        }

        public User UserData
        {
            get => User;
        }

        public UserModelProvider()
        {
            // This reload runs before any caller can subscribe, so OnValuesReloaded has no
            // listeners at that point.
            ReloadValues();
        }

        protected override void Subscribe()
        {
            ReloadValues();
        }

        public override void Reconnect()
        {
            ReloadValues();
        }

        protected override void ReloadValues()
        {
            base.ReloadValues();
            // The event is raised after the base reload, so handlers see the refreshed User.
            OnValuesReloaded.SafeInvoke();
        }
    }
}
