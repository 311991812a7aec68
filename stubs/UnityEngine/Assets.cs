// Stand-in for Unity's asset types (Sprite, Texture2D, Material, AudioClip, TextAsset, Font, Shader): blank
// assets that keep the state the project sets on them.
using System.Text;

namespace UnityEngine
{
    public partial class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
    }

    public partial class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public partial class Sprite : Object
    {
        public Texture2D texture { get; internal set; } = new Texture2D();
        public Rect rect => new Rect(0, 0, texture.width, texture.height);
        /// <summary>
        /// The rect and pivot arguments are ignored here, so the sprite's rect is always the whole
        /// texture, unlike Unity, where it is the rect passed in.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture?.name ?? "" };
    }

    public partial class Material : Object
    {
        public Material() { }
        public Material(Material source) { name = source?.name ?? ""; color = source?.color ?? Color.white; }
        public Color color { get; set; } = Color.white;
    }

    public partial class AudioClip : Object
    {
        public float length { get; set; }
    }

    public partial class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this(new byte[0]) { }
        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? "")) { }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => Encoding.UTF8.GetString(data);
        public byte[] bytes => data;
    }

    public partial class Font : Object { }
    public partial class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }
}
