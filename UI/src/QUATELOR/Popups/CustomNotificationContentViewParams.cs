/*
 * View parameters that only wrap a custom popup's parameters for its content view.
 */
using QUATELOR.Common.BaseMVVM;

namespace QUATELOR.Popups
{
    public class CustomNotificationContentViewParams : ViewParamsBase
    {
        public CustomPopupParamsBase CustomPopupParams;

        public CustomNotificationContentViewParams(CustomPopupParamsBase customPopupParams)
        {
            CustomPopupParams = customPopupParams;
        }
    }
}
