/*
 * Null-tolerant list helpers: AddSafe uses the ref parameter to replace a null list with a new one
 * before adding, and ClearSafe ignores null.
 */
using System.Collections.Generic;

namespace Core.Utilities.Other
{
    public static class ListSafeUtils
    {
        public static void AddSafe<T>(ref List<T> list, T item)
        {
            if (list == null)
            {
                list = new List<T>();
            }

            list.Add(item);
        }

        public static void ClearSafe<T>(ref List<T> list)
        {
            if (list != null)
            {
                list.Clear();
            }
        }
    }
}
