/*
 * List helpers: ListToString joins the items with a separator, ClearNull drops null (or destroyed)
 * items, GetLoop reads the item offset places after index, wrapping round the end, and Distinct
 * returns a new list without repeats.
 */
using System.Collections.Generic;
using System.Linq;

public static class ListExtension
{
    public static string ListToString<T>(this List<T> list, string separator = ",") => string.Join(separator, list);

    public static void ClearNull<T>(this List<T> list) where T : UnityEngine.Object => list.RemoveAll(item => item == null);

    public static T GetLoop<T>(this List<T> list, int index, int offset) => list[((index + offset) % list.Count + list.Count) % list.Count];

    public static List<T> Distinct<T>(this List<T> list) => Enumerable.Distinct(list).ToList();
}
