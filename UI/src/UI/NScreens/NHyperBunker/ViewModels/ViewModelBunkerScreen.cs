/*
 * Bunker screen view model with no members of its own.
 */
using Client.Monitors;
using QUATELOR.Common.BaseMVVM;
using UI.NScreens.NHyperBunker.ViewsParams;

namespace UI.NScreens.NHyperBunker.ViewModels
{
    public class ViewModelBunkerScreen : ViewModelBase<SParamsBunker, GameEventsMonitor>
    {
    }
}
