/*
 * Base for all popup parameter objects. It holds a fixed notification type and priority, a
 * writable display Time, a minimum show time and a Type tag that Squash overrides can test. By
 * default nothing is merged.
 */
namespace QUATELOR.Popups
{
    public abstract class PopupParamsBase
    {
        public enum PopupParamsType
        {
            Unknown = 0,
            ChangeNick,
        }

        public readonly UIPopupSystem.PopupNotificationType NotificationType;
        public readonly UIPopupSystem.PopupPriority PopupPriority;
        /// <summary>
        /// Writable after construction. UIPopupSubSystemBasicNotifications replaces a value of 0 or
        /// less with a queue-based duration and caps larger values.
        /// </summary>
        public float Time;

        public float MinTimeToShowS;

        public PopupParamsType Type;

        public PopupParamsBase(UIPopupSystem.PopupNotificationType notificationType,
            UIPopupSystem.PopupPriority popupPriority = UIPopupSystem.PopupPriority.Normal,
            float time = 0,
            PopupParamsType type = PopupParamsType.Unknown)
        {
            NotificationType = notificationType;
            PopupPriority = popupPriority;
            Time = time;
            Type = type;
        }

        /// <summary>
        /// Overrides return true when they take in the given params; this base never does.
        /// </summary>
        public virtual bool Squash(PopupParamsBase popupParams)
        {
            return false;
        }

        public class PopupRewardDescription
        {
            public string Icon { get; set; }
            public int Count { get; set; }
        }
    }
}
