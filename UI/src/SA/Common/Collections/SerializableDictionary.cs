using System;
using System.Collections.Generic;

namespace SA.Common.Collections
{
    /// <summary>
    /// Dictionary that serializers fill and write like a plain dictionary (the string tables are
    /// read into one from JSON).
    /// </summary>
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
