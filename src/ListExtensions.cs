/*
 * Small List helpers for reading the first, last or a random element and for removing a random
 * one; the last two use UnityEngine.Random.
 */
using System.Collections.Generic;
using UnityEngine;
 
public static class ListExtensions
{
    public static T First<T>(this List<T> list)
    {
        // Throws on an empty list, as does Last.
        return list[0];
    }

    public static T Last<T>(this List<T> list)
    {
        return list[list.Count - 1];
    }

    public static T Random<T>(this List<T> list)
    {
        // The int overload excludes its maximum, so any valid index can come out but Count itself
        // cannot.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    public static T RemoveAndGetRandom<T>(this List<T> list)
    {
        var index = UnityEngine.Random.Range(0, list.Count);
        var value = list[index];
        // Mutates the list, so across repeated calls each element is drawn only once.
        list.RemoveAt(index);
        return value;
    }
}
