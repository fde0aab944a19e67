/*
 * Extends the show/hide view-component master contract with one callback for setting a scroll view
 * position.
 */
using QUATELOR.Common.BaseMVVM;

namespace Assets.Scripts.QUATELOR.Common.ViewComponents
{
    public interface IScrollViewMultipleShowHideViewComponentMaster : IShowHideViewComponentMaster, IViewComponentMaster
    {
        void OnSetScrollViewPosition();
    }
}
