using System.Collections.Generic;

namespace Core.Utilities.Extensions
{
    /// <summary>
    /// Adding and removing NGUI event callbacks (onClick, onChange, ...) without duplicates, so a
    /// screen that subscribes on every show still gets one call per event.
    /// </summary>
    public static class EventDelegateListExtensions
    {
        public static bool IsPresent(this List<EventDelegate> list, EventDelegate.Callback callback)
        {
            return list != null && callback != null && list.Exists(item => item != null && item.Equals(callback));
        }

        public static void AddIfNotPresent(this List<EventDelegate> list, EventDelegate.Callback callback)
        {
            if (list == null || callback == null || list.IsPresent(callback))
            {
                return;
            }

            EventDelegate.Add(list, callback);
        }

        public static void RemoveIfPresent(this List<EventDelegate> list, EventDelegate.Callback callback)
        {
            if (list == null || callback == null)
            {
                return;
            }

            while (EventDelegate.Remove(list, callback))
            {
            }
        }
    }
}
