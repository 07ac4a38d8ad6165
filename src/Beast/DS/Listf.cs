using System;
using System.Collections.Generic;

/// <summary>
/// The one-dimensional companion of Beast.DS.List2f, global so that every file reaches it.
/// A null list counts as empty (helpers such as MGBomb answer null for "none").
/// </summary>
public static class Listf
{
    public static bool IsEmpty<T>(this IList<T> list)
    {
        return list == null || list.Count == 0;
    }

    public static bool IsNotEmpty<T>(this IList<T> list)
    {
        return !IsEmpty(list);
    }

    public static List<R> Map<T, R>(this IList<T> list, Func<T, R> func)
    {
        var ret = new List<R>(list.Count);
        foreach (var x in list) ret.Add(func(x));
        return ret;
    }

    /// <summary>Visits each item with its index first.</summary>
    public static IList<T> ForL<T>(this IList<T> list, Action<int, T> action)
    {
        for (int i = 0; i < list.Count; ++i) action(i, list[i]);
        return list;
    }

    public static IList<T> ForEachL<T>(this IList<T> list, Action<T> action)
    {
        foreach (var x in list) action(x);
        return list;
    }

    public static int IndexOf<T>(IList<T> list, T item)
    {
        return list.IndexOf(item);
    }

    public static List<T> Flatten<T>(List<List<T>> lists)
    {
        return Flatten<T, List<T>>(lists);
    }

    public static List<T> Flatten<T, TList>(IList<TList> lists) where TList : IList<T>
    {
        var ret = new List<T>();
        foreach (var list in lists) ret.AddRange(list);
        return ret;
    }

    /// <summary>Shuffles in place (Fisher-Yates) and returns the same list. Taking List&lt;T&gt;
    /// makes it win over System.Linq's Shuffle.</summary>
    public static List<T> Shuffle<T>(this List<T> list)
    {
        for (int i = list.Count - 1; i > 0; --i)
        {
            int j = Beast.Rand.rand.Next(i + 1);
            T tmp = list[i]; list[i] = list[j]; list[j] = tmp;
        }
        return list;
    }
}
