// Stand-in for the UI types that Unity keeps in namespace UnityEngine (Canvas, TextAnchor, TextGenerator, UIVertex, RectTransformUtility, TouchScreenKeyboardType). No drawing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

    public class Canvas : Behaviour
    {
        public float scaleFactor = 1;
        public Camera worldCamera { get; set; } // not serialized here, so a placeholder canvas stays an overlay
    }

    public struct UIVertex
    {
        public Vector3 position;
    }

    public struct TextGenerationSettings
    {
        public int fontSize;
        public Vector2 generationExtents;
    }

    // Lays text out in fixed cells of fontSize (width half that for ASCII), four vertices a
    // character, lines broken at '\n' and at the width of the extents, from the top left.
    public class TextGenerator
    {
        readonly List<UIVertex> v;
        public TextGenerator(int initialCapacity) { v = new List<UIVertex>(initialCapacity * 4); }
        public IList<UIVertex> verts => v;
        public int vertexCount => v.Count;

        public bool Populate(string str, TextGenerationSettings settings)
        {
            v.Clear();
            float s = settings.fontSize, x = 0, y = 0, maxW = settings.generationExtents.x;
            foreach (char c in str)
            {
                float w = c == '\n' ? 0 : c < 128 ? s / 2 : s;
                if (x + w > maxW && x > 0) { x = 0; y -= s; }
                foreach (var p in new[] { new Vector2(x, y), new Vector2(x + w, y), new Vector2(x + w, y - s), new Vector2(x, y - s) })
                    v.Add(new UIVertex { position = p });
                if (c == '\n') { x = 0; y -= s; } else x += w;
            }
            return true;
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam ? (Vector2)cam.WorldToScreenPoint(worldPoint) : (Vector2)worldPoint;
        }

        // Without a camera (an overlay canvas) screen points are world points; with one, the point is
        // taken at the rect's depth in front of the camera.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 w);
            localPoint = rect.InverseTransformPoint(w);
            return true;
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            if (cam) worldPoint = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, Vector3.Dot(rect.position - cam.transform.position, cam.transform.forward)));
            return true;
        }
    }
}
