// Stand-in for UnityEngine's built-in components and services: audio (a played clip is printed),
// Camera (orthographic world/screen mapping), Canvas, SpriteRenderer, Sprite, Material,
// ParticleSystem, BoxCollider2D and Physics2D (point tests against the box bounds), LayerMask,
// Texture2D (pixels in memory, ReadPixels from a blank screen, EncodeToPNG writing a real PNG),
// Input (set by the host), inspector attributes, Profiler samples (no-ops) and AndroidJavaObject
// (no JVM here).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { public float length = 1f; }

    public static class AudioListener { public static float volume = 1f; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true;
        public float volume = 1f;
        float endsAt = -1;
        public bool isPlaying => endsAt >= Time.time || (loop && endsAt >= 0);
        public void Play() { if (clip == null) return; endsAt = Time.time + clip.length; Played(clip); }
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) { if (c == null) return; endsAt = Math.Max(endsAt, Time.time + c.length); Played(c); }
        public void Stop() => endsAt = -1;
        void Played(AudioClip c) => Engine.Print("sound " + c.name + (volume <= 0 || AudioListener.volume <= 0 ? " (silent)" : ""));
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Defaults to 3.84, whereas a new Unity camera has an orthographic size of 5.
        /// </summary>
        public float orthographicSize = 3.84f;
        public static Camera main => Engine.Live().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        float HalfWidth => orthographicSize * Screen.width / Screen.height;
        /// <summary>
        /// Uses only the camera's position, treating it as an unrotated orthographic view over the
        /// whole screen. Unity's mapping also applies the camera's rotation, projection and
        /// viewport rect.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / HalfWidth * Screen.width / 2 + Screen.width / 2f,
                (p.y - c.y) / orthographicSize * Screen.height / 2 + Screen.height / 2f, p.z - c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            var c = transform.position;
            return new Vector3(c.x + (s.x - Screen.width / 2f) / (Screen.width / 2f) * HalfWidth,
                c.y + (s.y - Screen.height / 2f) / (Screen.height / 2f) * orthographicSize, c.z + s.z);
        }
    }

    public class Canvas : Behaviour { public float planeDistance = 100f; public int sortingOrder; }

    public class Sprite : Object { }
    public class Material : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        float endsAt = -1;
        public bool isPlaying => endsAt >= Time.time;
        public void Play() { endsAt = Time.time + duration; }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 min => center - size / 2;
        public Vector3 max => center + size / 2;
        /// <summary>
        /// Ignores z, whereas Unity's Bounds.Contains tests all three axes.
        /// </summary>
        public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
    }

    public class Collider2D : Behaviour
    {
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public bool OverlapPoint(Vector2 p) => isActiveAndEnabled && bounds.Contains(p);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset = Vector2.zero;
        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                // Builds an axis-aligned box from offset and lossy scale, so a rotated collider is
                // tested as if unrotated. Unity's box turns with its transform.
                return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D h) => h.collider;
    }

    public static class Physics2D
    {
        static IEnumerable<Collider2D> At(Vector2 p, int mask) =>
            Engine.Live().SelectMany(g => g.GetComponents<Collider2D>())
                .Where(c => c.OverlapPoint(p) && (mask == -1 || (mask & (1 << c.gameObject.layer)) != 0));
        /// <summary>
        /// Returns only colliders that contain the origin, ignoring direction and distance. Unity's
        /// RaycastAll reports colliders anywhere along the ray.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1) =>
            At(origin, layerMask).Select(c => new RaycastHit2D { collider = c }).ToArray();
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        /// <summary>
        /// Only the listed names are known, so a layer defined in a project's tag manager gives -1
        /// here, where Unity returns its index.
        /// </summary>
        public static int NameToLayer(string name) => Array.IndexOf(names, name);
    }

    public enum TextureFormat { RGB24, RGBA32 }

    public class Texture2D : Object
    {
        public readonly int width, height;
        public readonly TextureFormat format;
        readonly Color[] pixels;
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = false)
        {
            this.width = Math.Max(1, width); this.height = Math.Max(1, height); this.format = format;
            pixels = Enumerable.Repeat(Color.clear, this.width * this.height).ToArray();
        }
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
            float fx = x - x0, fy = y - y0;
            return Color.Lerp(Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx), Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx), fy);
        }
        /// <summary>No renderer runs here: the screen is blank (opaque black).</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
        }
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            int bpp = alpha ? 4 : 3;
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    var c = pixels[y * width + x];
                    raw.WriteByte(B(c.r)); raw.WriteByte(B(c.g)); raw.WriteByte(B(c.b));
                    if (alpha) raw.WriteByte(B(c.a));
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new MemoryStream();
            ihdr.Write(BE(width)); ihdr.Write(BE(height));
            ihdr.Write(new byte[] { 8, (byte)(alpha ? 6 : 2), 0, 0, 0 });
            Chunk(png, "IHDR", ihdr.ToArray());
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static byte B(float v) => (byte)Mathf.RoundToInt(Mathf.Clamp01(v) * 255);
        static byte[] BE(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        static void Chunk(Stream s, string type, byte[] data)
        {
            var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(BE(data.Length)); s.Write(body); s.Write(BE((int)Crc(body)));
        }
        static uint Crc(byte[] data)
        {
            uint c = 0xFFFFFFFF;
            foreach (var b in data)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return c ^ 0xFFFFFFFF;
        }
    }

    /// <summary>Mouse state, set by the host; a press shows in GetMouseButtonDown for one frame.</summary>
    public static class Input
    {
        static bool pressed, pendingDown, down;
        public static Vector3 mousePosition;
        public static bool multiTouchEnabled;
        /// <summary>
        /// Always 0, since no touch input exists here, whereas Unity counts the current touches.
        /// </summary>
        public static int touchCount => 0;
        public static bool GetMouseButton(int button) => button == 0 && pressed;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        public static void Press(Vector2 screen) { mousePosition = screen; pressed = true; pendingDown = true; }
        public static void Move(Vector2 screen) => mousePosition = screen;
        public static void Release() => pressed = false;
        internal static void BeginFrame() { down = pendingDown; pendingDown = false; }
        internal static void Reset() { pressed = pendingDown = down = false; mousePosition = Vector3.zero; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class AndroidJavaObject
    {
        public T GetStatic<T>(string field) => throw new PlatformNotSupportedException("no JVM on this platform");
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static void BeginSample(string name) { }
        public static void EndSample() { }
    }
}
