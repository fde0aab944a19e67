using System;
using System.Collections.Generic;
using System.Linq;

namespace SA.Common.BaseTypesUtilities
{
    public static class Utility
    {
        /// <summary>
        /// Every value of the enum, in declaration order.
        /// </summary>
        public static IEnumerable<T> GetEnumValues<T>() where T : struct
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }

        /// <summary>
        /// The number of distinct values of the enum, not counting its default (zero) value.
        /// </summary>
        public static int GetEnumCountWithoutDefault<T>() where T : struct
        {
            return GetEnumValues<T>().Distinct().Count(value => !EqualityComparer<T>.Default.Equals(value, default(T)));
        }
    }
}
