/*
 * Converts a value to T through Convert.ChangeType, logging any failure and returning default(T),
 * such as 0 for int, instead of throwing.
 */
using System;

public static class ObjectExtension
{
    public static T ConvertTo<T>(this object str)
    {
        T result = default(T);
        try
        {
            result = (T)Convert.ChangeType(str, typeof(T));
        }
        catch (Exception exc)
        {
            Debuger.LogError("Can't Convert \"" + str + "\" to " + typeof(T) + " !\r\n" + exc);
        }
        return result;
    }
}
