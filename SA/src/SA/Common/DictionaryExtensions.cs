using System.Collections.Generic;

namespace SA.Common
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Sets the value under key, whether or not the key was there.
        /// </summary>
        public static void AddOrReplace<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            dictionary[key] = value;
        }
    }
}
