/*
 * Extends IViewBase for notification content. The view is activated with parameters, can jump to
 * its last frame, and exposes its GameObject and a ContentReadyToHide trigger. It also takes a
 * write-only flag that says whether to destroy it on deactivation.
 */
using QUATELOR.Common.BaseMVVM;
using UnityEngine;

namespace QUATELOR.Popups
{
    public interface ICustomNotificationContentView : IViewBase
    {
        EventTrigger ContentReadyToHide { get; }
        bool IsDestroyedOnDeactivation { set; }
        GameObject GameObject { get; }
        void Activate(CustomNotificationContentViewParams viewParams, bool instantly);
        void SkipToLastFrame();
    }
}
