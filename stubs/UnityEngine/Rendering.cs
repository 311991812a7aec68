// Stand-in for Unity's rendering types (Camera, Renderer, MeshFilter, Mesh, Material properties, ParticleSystem,
// TextMesh): nothing is drawn; they keep the state the project sets. Camera maps points with orthographic math.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        /// The first active, enabled camera tagged "MainCamera".
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
        public float orthographicSize { get; set; } = 5f;

        // orthographic view: the camera's position is the screen centre, orthographicSize half the screen height
        float HalfWidth => orthographicSize * Screen.width / Screen.height;
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((p.x / HalfWidth + 1f) * 0.5f * Screen.width, (p.y / orthographicSize + 1f) * 0.5f * Screen.height, p.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var p = new Vector3((position.x / Screen.width * 2f - 1f) * HalfWidth, (position.y / Screen.height * 2f - 1f) * orthographicSize, position.z);
            return transform.position + transform.rotation * p;
        }
    }

    /// A renderer holds one material, as a prefab's renderer would. As in Unity, `materials` are this renderer's own:
    /// a copy made by Instantiate gets its own copies of the materials at first use.
    public partial class Renderer : Component
    {
        Material[] materialArray = { new Material() };
        int materialOwner;   // the instance id of the renderer whose copies these are (an id, so Instantiate copies it as is)
        public Material[] materials
        {
            get
            {
                if (materialOwner != GetInstanceID())
                {
                    materialArray = materialArray.Select(m => m == null ? null : m.Copy()).ToArray();
                    materialOwner = GetInstanceID();
                }
                return materialArray;
            }
            set { materialArray = value ?? new Material[0]; materialOwner = GetInstanceID(); }
        }
    }

    public partial class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public partial class Mesh : Object { }

    /// Shader properties kept by name.
    public partial class Material
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Texture mainTexture { get; set; }
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
        internal Material Copy()
        {
            var m = new Material(this) { mainTexture = mainTexture };
            foreach (var p in floats) m.floats[p.Key] = p.Value;
            return m;
        }
    }

    /// Plays nothing: Play and Stop set isPlaying (for its children too, as Unity does by default).
    public partial class ParticleSystem : Component
    {
        bool playing;
        Color startColorValue = Color.white;
        bool playOnAwakeValue = true;

        public bool isPlaying => playing;
        public MainModule main => new MainModule(this);

        public void Play(bool withChildren = true) { foreach (var p in Systems(withChildren)) p.playing = true; }
        public void Stop(bool withChildren = true) { foreach (var p in Systems(withChildren)) p.playing = false; }
        IEnumerable<ParticleSystem> Systems(bool withChildren) =>
            withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        /// A view of the system's main settings: what is set on it is set on the system.
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor { get => system.startColorValue; set => system.startColorValue = value.color; }
            public bool playOnAwake { get => system.playOnAwakeValue; set => system.playOnAwakeValue = value; }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { this.color = color; }
            public Color color { get; set; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }

    public partial class TextMesh : Component
    {
        public string text { get; set; } = "";
    }
}
