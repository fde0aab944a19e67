/*
 * Abstract base for custom popup parameters that defaults to High priority and passes a time of
 * 0.5 to the base.
 */
namespace QUATELOR.Popups
{
    public abstract class CustomPopupParamsBase : PopupParamsBase
    {
        protected CustomPopupParamsBase(UIPopupSystem.PopupNotificationType notificationType, UIPopupSystem.PopupPriority popupPriority = UIPopupSystem.PopupPriority.High, float time = 0.5f) : base(notificationType, popupPriority, time)
        { }
    }
}
