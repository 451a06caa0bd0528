/*
 * Runs the action on each element in order, and the using block disposes the enumerator even if
 * the action throws.
 */
using System;
using System.Collections.Generic;


public static class EnumerableExtensions
{
    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        using (var enumerator = source.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                action(enumerator.Current);
            }
        }
    }
}
