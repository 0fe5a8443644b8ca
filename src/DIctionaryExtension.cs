/*
 * Looks up a key and returns the caller's default when the key is absent, without throwing.
 */
using System.Collections.Generic;

public static class DIctionaryExtension
{
    public static TValue ValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
    {
        TValue value;
        return dictionary.TryGetValue(key, out value)
            ? value
            : defaultValue;
    }
}
