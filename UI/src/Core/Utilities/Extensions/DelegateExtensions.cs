using System;

namespace Core.Utilities.Extensions
{
    public static class DelegateExtensions
    {
        /// <summary>
        /// Whether the callback is among the handlers of the delegate (which may be null).
        /// </summary>
        public static bool IsPresent(this Delegate source, Delegate callback)
        {
            if (source == null || callback == null)
            {
                return false;
            }

            foreach (var handler in source.GetInvocationList())
            {
                if (handler.Equals(callback))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
