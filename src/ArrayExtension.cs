/*
 * Copies a run of elements out of an array into a new array.
 */
using UnityEngine;

public static class ArrayExtension
{
    public static T[] SubArray<T>(this T[] Source, int StartIndex, int length)
    {
        try
        {
            T[] temp = new T[length];

            for (int i = 0; i < length; i++)
                temp[i] = Source[(StartIndex + i)];

            return temp;
        }
        catch (System.IndexOutOfRangeException x)
        {
            // An index past the end, e.g. StartIndex 3 with length 4 on five elements, is rethrown
            // as a plain Exception.
            throw new System.Exception(x.Message);
        }
    }
}
