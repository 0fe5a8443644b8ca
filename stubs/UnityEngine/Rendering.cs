// Stand-in for the Unity engine (cameras, renderers, colliders, animation, textures, sprites, materials,
// asset bundles, physics): components and assets with stored state; textures keep real pixels, art is blank;
// camera projections are plain math; a ray hits the colliders whose object lies within their reach of it (a sphere
// collider's scaled radius, else half a unit); Raycast takes the one nearest to the ray.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5, fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;
        float? aspectSet;
        public float aspect { get => aspectSet ?? (float)Screen.width / Screen.height; set => aspectSet = value; }

        // The first active and enabled camera tagged "MainCamera", as in Unity.
        public static Camera main
        {
            get
            {
                foreach (var root in Engine.RootObjects)
                    foreach (var cam in root.GetComponentsInChildren<Camera>())
                        if (cam.isActiveAndEnabled && cam.gameObject.tag == "MainCamera") return cam;
                return null;
            }
        }

        // Half the view's size at distance d in front of the camera.
        Vector2 HalfView(float d)
        {
            float h = orthographic ? orthographicSize : d * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var half = HalfView(p.z);
            return new Vector3((p.x / half.x + 1) * Screen.width / 2, (p.y / half.y + 1) * Screen.height / 2, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var half = HalfView(position.z);
            var p = new Vector3((position.x * 2 / Screen.width - 1) * half.x, (position.y * 2 / Screen.height - 1) * half.y, position.z);
            return transform.position + transform.rotation * p;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            var far = ScreenToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
            return new Ray(near, far - near);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material sharedMaterial;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        // The sprite's rectangle in world units (pixels / pixelsPerUnit, scaled), placed by its pivot.
        public Bounds bounds
        {
            get
            {
                if (!sprite) return new Bounds(transform.position, Vector3.zero);
                var scale = transform.lossyScale;
                var size = Vector3.Scale(new Vector3(sprite.rect.width, sprite.rect.height) / sprite.pixelsPerUnit, scale);
                var offset = Vector3.Scale(new Vector3(sprite.rect.width / 2 - sprite.pivot.x, sprite.rect.height / 2 - sprite.pivot.y) / sprite.pixelsPerUnit, scale);
                return new Bounds(transform.position + transform.rotation * offset, new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), 0));
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class LineRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        // Normals and bounds are for drawing, which the stand-in does not do.
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collider2D : Behaviour { }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        // Whether the world point lies inside the polygon (even-odd rule, in the collider's local space).
        public bool OverlapPoint(Vector2 point)
        {
            Vector2 p = transform.InverseTransformPoint(point);
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
                if ((points[i].y > p.y) != (points[j].y > p.y)
                    && p.x < (points[j].x - points[i].x) * (p.y - points[i].y) / (points[j].y - points[i].y) + points[i].x)
                    inside = !inside;
            return inside;
        }
    }

    public class Rigidbody : Component { }

    public static class Physics
    {
        // The active enabled collider on a layer in the mask, in front of the ray's origin, whose object's position lies
        // within its reach of the ray; of several, the one the ray passes closest to (the one under the pointer).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5)
        {
            hitInfo = default;
            float best = float.PositiveInfinity;
            foreach (var (c, t, d) in Along(ray))
                if ((layerMask & 1 << c.gameObject.layer) != 0 && t <= maxDistance && d < best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * t };
                }
            return hitInfo.collider != null;
        }

        // Every such collider along the ray.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction)
        {
            var ray = new Ray(origin, direction);
            var hits = new List<RaycastHit>();
            foreach (var (c, t, d) in Along(ray)) hits.Add(new RaycastHit { collider = c, point = origin + ray.direction * t });
            return hits.ToArray();
        }

        // The active enabled colliders in front of the origin within their reach of the ray (a sphere collider's radius
        // scaled with its object, as in Unity, else half a unit), with their distance along and from the ray.
        static IEnumerable<(Collider, float, float)> Along(Ray ray)
        {
            foreach (var root in Engine.RootObjects)
                foreach (var c in root.GetComponentsInChildren<Collider>())
                {
                    var v = c.transform.position - ray.origin;
                    var s = c.transform.lossyScale;
                    float t = Vector3.Dot(v, ray.direction), d = (v - ray.direction * t).magnitude;
                    float reach = c is SphereCollider sphere ? sphere.radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))) : 0.5f;
                    if (c.enabled && t >= 0 && d <= reach) yield return (c, t, d);
                }
        }
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1, length = 1;
        public WrapMode wrapMode;
    }

    // Blank clips: any clip name asked for exists with a length of one second.
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationState playing;
        float startTime;
        public WrapMode wrapMode;

        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }

        public bool Play(string name) { playing = this[name]; startTime = Time.time; return true; }
        public void CrossFade(string name) => Play(name);

        public bool IsPlaying(string name)
        {
            if (playing == null || playing.name != name) return false;
            var mode = playing.wrapMode == WrapMode.Default ? wrapMode : playing.wrapMode;
            return mode == WrapMode.Loop || (Time.time - startTime) * Math.Abs(playing.speed) < playing.length;
        }
    }

    public class Shader : Object
    {
        // Every shader is there: art is blank.
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Material(Shader shader) { name = shader.name; }
    }

    // Textures keep their pixels (Color32, row by row from the bottom), so copies and rotations are real.
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        Color32[] pixels;
        internal Color32[] Pixels => pixels ??= new Color32[width * height];
        protected void Resize(int w, int h) { width = w; height = h; pixels = null; }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { Resize(width, height); format = textureFormat; }

        public Color32[] GetPixels32() => (Color32[])Pixels.Clone();
        public void SetPixels32(Color32[] colors) => Array.Copy(colors, Pixels, Pixels.Length);
        public void Apply() { }

        // Copies a rectangle of the active render texture into this texture at (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var rt = RenderTexture.active;
            int sx = (int)source.x, sy = (int)source.y;
            int w = Math.Min((int)source.width, Math.Min(rt.width - sx, width - destX)), h = Math.Min((int)source.height, Math.Min(rt.height - sy, height - destY));
            for (int y = 0; y < h && w > 0; y++) Array.Copy(rt.Pixels, (sy + y) * rt.width + sx, Pixels, (destY + y) * width + destX, w);
        }

        public void LoadRawTextureData(byte[] data)
        {
            int bpp = format == TextureFormat.RGB24 ? 3 : 4;
            if (data.Length < width * height * bpp) throw new Exception("LoadRawTextureData: not enough data provided (will result in overread).");
            for (int i = 0; i < width * height; i++)
            {
                int o = i * bpp;
                Pixels[i] = bpp == 3 ? new Color32(data[o], data[o + 1], data[o + 2], 255)
                    : format == TextureFormat.ARGB32 ? new Color32(data[o + 1], data[o + 2], data[o + 3], data[o])
                    : new Color32(data[o], data[o + 1], data[o + 2], data[o + 3]);
            }
        }

        // Takes the size from a PNG or JPEG header; the pixels stay blank (no image decoder here).
        public bool LoadImage(byte[] data)
        {
            int Be(int i, int n) { int v = 0; for (int k = 0; k < n; k++) v = v << 8 | data[i + k]; return v; }
            if (data.Length > 24 && data[0] == 0x89 && data[1] == 'P') { Resize(Be(16, 4), Be(20, 4)); return true; }
            for (int i = 2; data.Length > 1 && data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length; i += 2 + Be(i + 2, 2))
                if (data[i + 1] == 0xC0 || data[i + 1] == 0xC2) { Resize(Be(i + 7, 2), Be(i + 5, 2)); return true; }
            return false;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) { Resize(width, height); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => new RenderTexture(width, height, depthBuffer);
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public static class Graphics
    {
        // Scales the source over the whole destination (nearest pixel).
        public static void Blit(Texture source, RenderTexture dest)
        {
            Color32[] from = source.Pixels, to = dest.Pixels;
            int sw = source.width, sh = source.height, dw = dest.width, dh = dest.height;
            for (int y = 0; y < dh && sw * sh > 0; y++)
                for (int x = 0, row = y * sh / dh * sw; x < dw; x++) to[y * dw + x] = from[row + x * sw / dw];
        }
    }

    public struct WebCamDevice
    {
        public string name;
        public bool isFrontFacing;
    }

    // This machine has no camera: no devices, and a texture that stays at Unity's 16x16 before it runs.
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices => new WebCamDevice[0];
        public int requestedWidth, requestedHeight;
        public float requestedFPS;
        public bool isPlaying;
        public bool videoVerticallyMirrored;
        public int videoRotationAngle;
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            name = deviceName;
            this.requestedWidth = requestedWidth; this.requestedHeight = requestedHeight; this.requestedFPS = requestedFPS;
            Resize(16, 16);
        }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
            new Sprite { rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; }
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        /// <summary>Stand-in extra: a text asset over a file's bytes (Resources.Load).</summary>
        public TextAsset(byte[] bytes) { this.bytes = bytes; }
        public override string ToString() => text;
    }

    // Asset bundles hold no art here: every asset is in every bundle, and LuaFramework's ResourceManager stand-in
    // hands out the placeholders.
    public class AssetBundle : Object
    {
        public bool Contains(string name) => true;
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
