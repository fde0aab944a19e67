using System;
using System.Collections.Generic;

/// <summary>
/// ForEach for any sequence (List has its own).
/// </summary>
public static class EnumerableExtensions
{
    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (T item in source)
        {
            action(item);
        }
    }
}
