/*
 * Supplies live metal, polymer and AM amounts and the protected resource amounts for the bunker's
 * resources tab. While active, it listens to the discrete resource update system and passes each
 * tick on as OnResourcesChanged. Unlike the fleet view models, it does not activate the model
 * provider itself.
 */
using System;
using Client.ModelsProviders;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using static SA.Shared.Logic.Modules.UserLogic.Flights.Fleet;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Utilities;

namespace UI.NScreens.NHyperBunker.ViewModels
{
    public class TabResourcesViewModel : ViewModelBase<ViewParamsBase, UserModelProvider>
    {
        public event Action OnResourcesChanged;

        #region ViewModel lifetime
        protected override void OnActivated()
        {
            // Must be balanced by the Unsubscribe in OnDeactivated; otherwise updates keep
            // arriving after the tab closes.
            GameClient.Instance.DiscreteUpdateResourcesSystem.Subscribe(ResourcesUpdate);
        }
        protected override void OnDeactivated()
        {
            GameClient.Instance.DiscreteUpdateResourcesSystem.Unsubscribe(ResourcesUpdate);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Returned straight from the model, so it reflects the current value on each read.
        /// </summary>
        public SA.Shared.Logic.Storable.UserLogic.Resources ProtectedResources
        {
            get { return Model.UserPlanetData.ProtectedResources; }
        }

        public double Metal
        {
            get
            {
                return Model.UserPlanetData.Resources.Metal;
            }
        }

        public double Polymer
        {
            get
            {
                return Model.UserPlanetData.Resources.Polymer;
            }
        }

        public double Am
        {
            get
            {
                return Model.UserPlanetData.Resources.AM;
            }
        }
        #endregion

        /// <summary>
        /// Carries no data; listeners read the properties again when it fires.
        /// </summary>
        private void ResourcesUpdate()
        {
            OnResourcesChanged.SafeInvoke();
        }
    }
}
