/*
 * Adds three callbacks to a view-component master, for show starting, show finished and hide
 * finished.
 */
using QUATELOR.Common.BaseMVVM;

namespace Assets.Scripts.QUATELOR.Common.ViewComponents
{
    public interface IShowHideViewComponentMaster : IViewComponentMaster
    {
        void OnShowStarting();
        void OnShowFinished();
        void OnHideFinished();
    }
}
