/*
 * Extension helpers that cast a component's transform to RectTransform, linearly remap a float
 * from one range to another, and return the given object or fetch component T when it is null.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ComponentExtensions
{
    public static RectTransform rectTransform(this Component cp)
    {
        return cp.transform as RectTransform;
    }

    public static float Remap(this float value, float from1, float to1, float from2, float to2)
    {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }

    public static T GetSelfComponent<T>(this MonoBehaviour mono,object o)
    {
        if (o == null)
        {
            o = mono.GetComponent<T>();
        }
        return (T)o;
    }
}
