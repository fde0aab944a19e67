/*
 * Fleets tab view model with no state and no lifecycle work of its own.
 */
using Client.ModelsProviders;
using QUATELOR.Common.BaseMVVM;

namespace UI.NScreens.NHyperBunker.ViewModels
{
    public class TabFleetsViewModel : ViewModelBase<ViewParamsBase, UserModelProvider>
    {
        protected override void OnInitialized()
        {
            //nothing todo
        }
        protected override void OnActivated()
        {
            //nothing todo
        }
        protected override void OnDeactivated()
        {
            //nothing todo
        }
    }
}
