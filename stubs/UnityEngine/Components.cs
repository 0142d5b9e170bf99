// Stand-in for the Unity engine (not Unity's code): 2D colliders, drawing, camera, sound, animation
// and particles. Nothing is drawn or heard; each keeps the state that scripts set and read.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        internal virtual Vector2 Size => new Vector2(1, 1);

        // Axis-aligned bounds, scaled by the transform.
        void Bounds(out Vector3 center, out Vector3 half)
        {
            // Rotation is ignored, so a rotated collider keeps its unrotated box, unlike Unity,
            // which turns the shape with the transform.
            Vector3 scale = transform.lossyScale;
            center = transform.position + Vector3.Scale(offset, scale);
            Vector2 size = Size;
            half = new Vector3(Math.Abs(size.x * scale.x) / 2, Math.Abs(size.y * scale.y) / 2, 0);
        }

        internal bool Overlaps(Collider2D other)
        {
            Bounds(out Vector3 c1, out Vector3 h1);
            other.Bounds(out Vector3 c2, out Vector3 h2);
            return Math.Abs(c1.x - c2.x) < h1.x + h2.x && Math.Abs(c1.y - c2.y) < h1.y + h2.y;
        }

        internal bool Contains(Vector3 point)
        {
            Bounds(out Vector3 c, out Vector3 h);
            return Math.Abs(point.x - c.x) <= h.x && Math.Abs(point.y - c.y) <= h.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        /// <summary>
        /// The circle is tested as its bounding square: with radius 0.5 at the origin, the point
        /// (0.45, 0.45) counts as inside here, though it lies about 0.64 from the centre, outside
        /// Unity's circle.
        /// </summary>
        internal override Vector2 Size => new Vector2(radius * 2, radius * 2);
    }

    /// <summary>
    /// A polygon collider has no points here and acts as the base 1 by 1 box, while Unity uses its
    /// path.
    /// </summary>
    public class PolygonCollider2D : Collider2D { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public int sortingOrder { get; set; }
    }

    public class SpriteMask : Renderer { }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite();
    }

    public enum TextureFormat { RGB24 = 3, BGRA32 = 14 }

    public enum FilterMode { Point, Bilinear }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }
        public int height { get; private set; }
        public FilterMode filterMode { get; set; }

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        public void Compress(bool highQuality) { }

        /// <summary>Takes the size from the PNG header.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only the size is read; no pixels are decoded, unlike Unity, which fills the texture
            // from the image data.
            if (data == null || data.Length < 24) return false;
            width = BigEndian(data, 16);
            height = BigEndian(data, 20);
            return true;
        }

        static int BigEndian(byte[] d, int at) => d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3];

        /// <summary>A valid PNG of the texture's size, blank since nothing draws.</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            Put(header, 0, width);
            Put(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Put(byte[] d, int at, int v)
        {
            d[at] = (byte)(v >> 24); d[at + 1] = (byte)(v >> 16); d[at + 2] = (byte)(v >> 8); d[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var buf = new byte[12 + data.Length];
            Put(buf, 0, data.Length);
            for (int i = 0; i < 4; i++) buf[4 + i] = (byte)type[i];
            data.CopyTo(buf, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= buf[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            Put(buf, 8 + data.Length, (int)~crc);
            s.Write(buf, 0, buf.Length);
        }
    }

    public class RenderTexture : Object
    {
        public RenderTexture(int width, int height, int depth) { }
        public static RenderTexture active { get; set; }
    }

    public class Camera : Behaviour
    {
        /// <summary>An enabled Camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Component c in World.components)
                    if (c is Camera cam && !cam.destroyed && cam.enabled && cam.gameObject.activeInHierarchy && cam.CompareTag("MainCamera"))
                        return cam;
                return null;
            }
        }

        public RenderTexture targetTexture { get; set; }
        /// <summary>
        /// Returns the screen position unchanged, whereas Unity maps it through the camera's
        /// projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
        public void Render() { }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Plays nothing aloud; isPlaying follows the clip's length in simulated time.</summary>
    public class AudioSource : Behaviour
    {
        [NonSerialized] bool playing, paused;
        [NonSerialized] double playEnd, pausedLeft, oneShotEnd;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; }

        public bool isPlaying => !paused && playing && (loop || World.time < playEnd) || World.time < oneShotEnd;

        // A disabled source, or one on an inactive object, does not play.
        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            playing = true;
            paused = false;
            playEnd = World.time + (clip?.length ?? 0);
        }

        public void Stop() => playing = paused = false;

        void OnEnable()
        {
            if (playOnAwake) Play();
        }

        public void Pause()
        {
            if (!playing || paused) return;
            paused = true;
            pausedLeft = playEnd - World.time;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            playEnd = World.time + pausedLeft;
        }

        public void PlayOneShot(AudioClip clip) => oneShotEnd = Math.Max(oneShotEnd, World.time + clip.length);
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        /// <summary>
        /// The trigger is stored as a bool that stays true and GetBool reads it; Unity resets a
        /// trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool v) && v;
    }

    public class ParticleSystem : Component
    {
        bool loop = true;
        Color startColor = Color.white;
        [NonSerialized] bool playing;

        public MainModule main => new MainModule(this);
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        public void Stop(bool withChildren) => playing = false;

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public bool loop { get => system.loop; set => system.loop = value; }
            public Color startColor { get => system.startColor; set => system.startColor = value; }
        }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public class CanvasRenderer : Component
    {
        float alpha = 1f;

        public void SetAlpha(float alpha) => this.alpha = alpha;
        public float GetAlpha() => alpha;
    }
}
