// Stand-in for Unity's Sprite, SpriteMeshType, Texture, Texture2D, TextureFormat, Material, Shader and Mesh.
// They hold their data; Texture2D keeps its pixels, writes them as a real PNG and reads a PNG's size.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    internal static class Crc
    {
        public static uint Of(byte[] b, int start = 0)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = start; i < b.Length; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }
    }

    public enum SpriteMeshType { FullRect = 0, Tight = 1 }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, DXT1 = 10, DXT5 = 12 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        private Color32[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            // textureFormat and mipChain are ignored: pixels are always kept as Color32 and there
            // are no mipmaps.
            Resize(width, height);
        }

        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_Pixels = new Color32[width * height];
            return true;
        }

        public Color32[] GetPixels32() { return (Color32[])m_Pixels.Clone(); }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length != m_Pixels.Length) throw new ArgumentException("Array size must match the texture size.");
            Array.Copy(colors, m_Pixels, colors.Length);
        }

        /// <summary>
        /// Apply and Compress do nothing here; in Unity Apply uploads the pixels to the GPU and
        /// Compress converts the texture to a compressed format.
        /// </summary>
        public void Apply() { }

        public void Compress(bool highQuality) { }

        // Takes the size from a PNG's header; the pixels are not decoded and read as clear.
        public bool LoadImage(byte[] data)
        {
            byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
            // Only a PNG is accepted; JPG data gives false here, though Unity's LoadImage also
            // reads JPG.
            if (data == null || data.Length < 24) return false;
            for (int i = 0; i < 8; i++) if (data[i] != signature[i]) return false;
            Resize(ReadInt(data, 16), ReadInt(data, 20));
            return true;
        }

        // An 8-bit RGBA PNG, rows from the top as PNG wants (Unity's rows start at the bottom).
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color32 c = m_Pixels[y * width + x];
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
                }
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", packed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static int ReadInt(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }

        private static void WriteInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            var chunk = new byte[8 + data.Length];
            WriteInt(chunk, 0, data.Length);
            for (int i = 0; i < 4; i++) chunk[4 + i] = (byte)type[i];
            Array.Copy(data, 0, chunk, 8, data.Length);
            s.Write(chunk, 0, chunk.Length);
            var crc = new byte[4];
            WriteInt(crc, 0, (int)Crc.Of(chunk, 4));
            s.Write(crc, 0, 4);
        }
    }

    public sealed class Sprite : Object
    {
        private Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }
        public float pixelsPerUnit { get; private set; }
        public Vector4 border { get; private set; }

        // In pixels from the rect's lower left corner.
        public Vector2 pivot { get; private set; }

        public Bounds bounds
        {
            get
            {
                Vector2 size = new Vector2(rect.width, rect.height);
                Vector2 center = (size * 0.5f - pivot) / pixelsPerUnit;
                return new Bounds(center, size / pixelsPerUnit);
            }
        }

        public Vector2[] uv
        {
            get
            {
                // Always the four corners of the rect; Unity gives one UV per mesh vertex, so a
                // Tight sprite may have more.
                Vector4 o = Sprites.DataUtility.GetOuterUV(this);
                return new[] { new Vector2(o.x, o.w), new Vector2(o.z, o.w), new Vector2(o.z, o.y), new Vector2(o.x, o.y) };
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight, Vector4 border = default(Vector4))
        {
            // extrude and meshType are ignored, so the sprite never gets a tight mesh.
            return new Sprite
            {
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit,
                border = border,
                name = texture != null ? texture.name : string.Empty
            };
        }
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        // A material asset loaded from its file.
        private Material() { }

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_Values = new Dictionary<string, object>(source.m_Values);
        }

        public Shader shader { get; set; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetFloat(string name, float value) { m_Values[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetColor(string name, Color value) { m_Values[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetTexture(string name, Texture value) { m_Values[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }

        private T Get<T>(string name, T fallback) { object v; return m_Values.TryGetValue(name, out v) && v is T ? (T)v : fallback; }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        /// <summary>
        /// Unlike Unity, assigning triangles does not recalculate bounds; they change only through
        /// RecalculateBounds or the setter.
        /// </summary>
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Bounds bounds { get; set; }

        /// <summary>
        /// Does nothing: this Mesh has no normals, while Unity computes them from the triangles.
        /// </summary>
        public void RecalculateNormals() { }

        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            Vector3 min = vertices[0], max = vertices[0];
            foreach (var v in vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }
    }
}
