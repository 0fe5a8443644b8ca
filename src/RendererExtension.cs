/*
 * Whether a renderer's object is in front of a camera and inside the screen.
 */
using UnityEngine;

public static class RendererExtension
{
    public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
    {
        var p = camera.WorldToScreenPoint(renderer.transform.position);
        return p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
    }
}
