/*
 * Small vector helpers: a perpendicular for 2D directions, plus offsetting and uniform scaling of
 * 3D points, each returning a new vector.
 */
using UnityEngine;

public static class VectorHelper
{
    public static Vector2 GetPerpendicular(this Vector2 vector)
    {
        var v = new Vector3(vector.x, 0, vector.y);
        // Laying (x, y) on the XZ plane and crossing it with up gives (-y, 0, x), so (1, 0)
        // becomes (0, 1).
        var cross = Vector3.Cross(v, Vector3.up);
        return new Vector2(cross.x, cross.z);
    }

    //简洁易用的Vector拓展函数
    public static Vector3 SetOffset(this Vector3 target, Vector3 offset)
    {
        return new Vector3(target.x + offset.x, target.y + offset.y, target.z + offset.z);
    }

    public static Vector3 SetOffset(this Vector3 target, Vector2 offset)
    {
        // The 2D offset moves only x and y, and z stays unchanged.
        return new Vector3(target.x + offset.x, target.y + offset.y, target.z);
    }

    /// <summary>
    /// scale factor
    /// </summary>
    public static Vector3 SetScale(this Vector3 target, float factor)
    {
        return target * factor;
    }
}
