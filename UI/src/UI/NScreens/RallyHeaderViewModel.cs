/*
 * View model for the rally header, typed to a RallyModel's view parameters, with nothing added
 * beyond its base class.
 */
using QUATELOR.Common.BaseMVVM;
using UI.NScreens.ShipyardScreen.States;

namespace UI.NScreens
{
    public class RallyHeaderViewModel : ViewModelBase<ViewParams<RallyModel>>
    {
        public RallyHeaderViewModel()
        {
            
        }
    }
}
