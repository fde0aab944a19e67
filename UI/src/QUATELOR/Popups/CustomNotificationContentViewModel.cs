/*
 * Binds the view model base to custom notification parameters and adds no members.
 */
using QUATELOR.Common.BaseMVVM;

namespace QUATELOR.Popups
{
    public class CustomNotificationContentViewModel : ViewModelBase<CustomNotificationContentViewParams> { }
}
