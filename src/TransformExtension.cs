/*
 * Transform helpers: SetActive on the transform's object, placing a transform under a parent object
 * at a local position, rotation and scale, running an action on every descendant, and removing a
 * component from the object.
 */
using System;
using UnityEngine;

public static class TransformExtension
{
    public static void SetActive(this Transform transform, bool value) => transform.gameObject.SetActive(value);

    public static void SetParent(this Transform transform, GameObject parent, Vector3 localPosition, Quaternion localRotation, Vector3 localScale)
    {
        transform.SetParent(parent.transform);
        transform.localPosition = localPosition;
        transform.localRotation = localRotation;
        transform.localScale = localScale;
    }

    public static void ForAllChild(this Transform transform, Action<Transform> action)
    {
        foreach (Transform child in transform)
        {
            action(child);
            child.ForAllChild(action);
        }
    }

    public static void RemoveComponent<T>(this Transform transform) where T : Component
    {
        var component = transform.GetComponent<T>();
        if (component != null) UnityEngine.Object.Destroy(component);
    }
}
