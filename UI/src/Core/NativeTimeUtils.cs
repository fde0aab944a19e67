using System;

namespace Core
{
    /// <summary>
    /// The device clock.
    /// </summary>
    public static class NativeTimeUtils
    {
        /// <summary>
        /// Ticks of the device's local time now; the value moves if the user changes the clock.
        /// </summary>
        public static long GetTimeTicks()
        {
            return DateTime.Now.Ticks;
        }
    }
}
