/*
 * String helpers: IsNullOrEmpty as an extension (also called as StringExtension.IsNullOrEmpty),
 * ToFloat, and ToLongStr, which writes an object out with its public fields for the logs (a list
 * item by item).
 */
using System.Collections;
using System.Globalization;
using System.Linq;

public static class StringExtension
{
    public static bool IsNullOrEmpty(this string str) => string.IsNullOrEmpty(str);

    public static float ToFloat(this string str) => float.Parse(str, CultureInfo.InvariantCulture);

    public static string ToLongStr(this object obj)
    {
        if (obj is IEnumerable items && !(obj is string)) return "[" + string.Join(", ", items.Cast<object>().Select(ToLongStr)) + "]";
        var type = obj?.GetType();
        if (obj == null || obj is string || type.IsPrimitive || type.IsEnum) return obj + "";
        return type.Name + "{" + string.Join(", ", type.GetFields().Select(f => f.Name + "=" + f.GetValue(obj))) + "}";
    }
}
