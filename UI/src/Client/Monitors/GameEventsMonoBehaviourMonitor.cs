using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;

namespace Client.Monitors
{
    /// <summary>
    /// Base class for all Game Events Monitors
    /// </summary>
    public class GameEventsMonoBehaviourMonitor : UnityEngine.MonoBehaviour
    {
        #region Properties

        /// <summary>
        /// Gets current user.
        /// </summary>
        protected User User { get { return GameClient.Instance.User; } }

        /// <summary>
        /// Gets current planet of the <see cref="User"/>.
        /// </summary>
        protected UserPlanet UserPlanet { get { return GameClient.Instance.PlanetProvider.UserPlanet; } }

        /// <summary>
        /// Gets instance of <see cref="Client.LogicContext.ClientLogicContext"/>.
        /// </summary>
        protected LogicContext.ClientLogicContext LogicContext { get { return GameClient.Instance.LogicContext; } }

        #endregion // Properties

        /// <summary>
        /// Called when events monitor is initialized.
        /// </summary>
        public virtual void Init()
        {
        }

        /// <summary>
        /// Called when events monitor is uninitialized.
        /// </summary>
        public virtual void Uninit()
        {
        }
    }
}
