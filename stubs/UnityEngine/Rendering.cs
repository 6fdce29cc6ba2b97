// Stand-in for the Unity engine's rendering, animation and sound types. Nothing is drawn or heard:
// renderers, materials, lights, particles, animators and GUI calls only hold their values, and an
// AudioSource only records that it plays. Texture2D keeps real pixels: PackTextures packs them into
// an atlas and EncodeToPNG writes a real PNG.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Unity returns null when no shader has that name; this stub always returns a new Shader
        /// that carries the name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Shader shader;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            colors = new Dictionary<string, Color>(source.colors);
        }
        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
        internal override Object CloneAsset() { return new Material(this) { name = name + "(Clone)" }; }
    }

    public class Renderer : Component
    {
        bool ownMaterial;
        public bool enabled = true;
        public Material sharedMaterial;
        /// The mesh size the host gives; bounds are this times the local scale, around the position.
        public Vector3 size = Vector3.one;
        /// Like Unity, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" }; ownMaterial = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }
        /// <summary>
        /// Unity takes bounds from the mesh and follows the rotation. This stub ignores rotation:
        /// it scales size by localScale, makes each side positive and centres the box on the
        /// position.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.localScale);
                return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
        internal override void OnCloned() { ownMaterial = false; }
    }

    public class MeshRenderer : Renderer { }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// Row by row from the bottom, as Unity keeps them.
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
        void Resize(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        internal override Object CloneAsset() { Texture2D t = (Texture2D)base.CloneAsset(); t.pixels = (Color[])pixels.Clone(); return t; }

        /// Packs the textures in rows into the smallest power-of-two atlas that holds them (no
        /// side over maximumAtlasSize when they fit), with padding pixels between them. This
        /// texture becomes the atlas; the result is each input's rect in UV space (0..1).
        public Rect[] PackTextures(Texture2D[] textures, int padding) { return PackTextures(textures, padding, 2048); }
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
        {
            int bestW = 0, bestH = 0;
            int[] xs = null, ys = null;
            for (int w = 1; w <= maximumAtlasSize || bestW == 0; w *= 2)
            {
                int[] px = new int[textures.Length], py = new int[textures.Length];
                int x = 0, y = 0, row = 0;
                bool fits = true;
                for (int i = 0; i < textures.Length; i++)
                {
                    Texture2D t = textures[i];
                    if (t.width > w) { fits = false; break; }
                    if (x > 0 && x + t.width > w) { x = 0; y += row + padding; row = 0; }
                    px[i] = x; py[i] = y;
                    x += t.width + padding;
                    row = Math.Max(row, t.height);
                }
                if (!fits) continue;
                int h = 1;
                while (h < y + row) h *= 2;
                if (bestW == 0 || (h <= maximumAtlasSize && (bestH > maximumAtlasSize || (long)w * h < (long)bestW * bestH)))
                { bestW = w; bestH = h; xs = px; ys = py; }
                if (w >= maximumAtlasSize && bestH <= maximumAtlasSize) break;
            }
            Resize(bestW, bestH);
            Rect[] rects = new Rect[textures.Length];
            for (int i = 0; i < textures.Length; i++)
            {
                Texture2D t = textures[i];
                for (int y = 0; y < t.height; y++)
                    for (int x = 0; x < t.width; x++)
                        pixels[(ys[i] + y) * bestW + xs[i] + x] = t.pixels[y * t.width + x];
                rects[i] = new Rect((float)xs[i] / bestW, (float)ys[i] / bestH, (float)t.width / bestW, (float)t.height / bestH);
            }
            return rects;
        }

        /// An 8-bit RGBA PNG of the pixels (top row first, as PNG wants).
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        Color c = pixels[y * width + x];
                        z.Write(new byte[] { Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a) }, 0, 4);
                    }
                }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] ihdr = new byte[13];
            BigEndian(ihdr, 0, (uint)width);
            BigEndian(ihdr, 4, (uint)height);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static byte Byte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255); }
        static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            BigEndian(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            byte[] c = new byte[4];
            BigEndian(c, 0, ~crc);
            s.Write(c, 0, 4);
        }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Rect pixelInset;
    }

    public static class GUI
    {
        /// <summary>
        /// This stub draws nothing; Unity draws the texture during OnGUI.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// This stub does nothing; Unity rotates GUI.matrix around the pivot for later GUI drawing.
        /// </summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static float ambientIntensity = 1f;
        public static Color fogColor = Color.gray;
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1f;
    }

    public class ParticleSystemRenderer : Renderer
    {
        public float lengthScale = 2f, velocityScale;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public AnimationClipPair[] clips
        {
            get
            {
                AnimationClip[] src = runtimeAnimatorController != null ? runtimeAnimatorController.animationClips : new AnimationClip[0];
                return Array.ConvertAll(src, c => new AnimationClipPair { originalClip = c, overrideClip = c });
            }
        }
    }

    public class AnimationClipPair
    {
        public AnimationClip originalClip, overrideClip;
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        public List<AnimationEvent> events = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
    }

    /// <summary>
    /// Unity's Keyframe is a struct, copied on assignment. This one is a class, so copied keys
    /// arrays share the same instances.
    /// </summary>
    [Serializable]
    public class Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
    }

    /// A sound device: records that it plays, until Stop.
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Unity's isPlaying turns false when the clip ends; here it stays true until Stop.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Camera : Behaviour { }
}
