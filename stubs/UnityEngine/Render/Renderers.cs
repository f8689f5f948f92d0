// Stand-in for Unity's engine (UnityEngine): renderers, meshes, materials, shaders, textures, sprites, lights. Keep what is set on them; draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] _shared = new Material[0];
        private bool _instanced;
        [System.NonSerialized] private MaterialPropertyBlock _block;

        public bool enabled { get; set; } = true;

        // Nothing is drawn: an enabled renderer on an active object counts as seen.
        public bool isVisible
        {
            get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        public Material sharedMaterial
        {
            get { return _shared.Length > 0 ? _shared[0] : null; }
            set { sharedMaterials = new Material[] { value }; }
        }

        private Material[] sharedMaterials
        {
            get { return (Material[])_shared.Clone(); }
            set { _shared = value == null ? new Material[0] : (Material[])value.Clone(); _instanced = false; }
        }

        // As in Unity, the first read gives this renderer its own copies of the shared materials.
        public Material[] materials
        {
            get
            {
                if (!_instanced)
                {
                    for (int i = 0; i < _shared.Length; i++)
                    {
                        if (_shared[i] != null)
                        {
                            _shared[i] = new Material(_shared[i]);
                        }
                    }
                    _instanced = true;
                }
                return (Material[])_shared.Clone();
            }
            set { sharedMaterials = value; _instanced = true; }
        }

        public Material material
        {
            get
            {
                Material[] m = materials;
                return m.Length > 0 ? m[0] : null;
            }
            set { sharedMaterials = new Material[] { value }; _instanced = true; }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            _block = properties == null ? null : new MaterialPropertyBlock(properties);
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Bounds localBounds { get; set; }
    }

    public class MeshFilter : Component
    {
        // A prefab's <path>.json may give its mesh's vertices: {"type": "UnityEngine.MeshFilter", "_mesh": {"_vertices": [...]}}.
        [SerializeField] private Mesh _mesh;

        public Mesh mesh
        {
            // Unity gives each filter its own copy of a shared mesh on first read; this stub
            // returns the same mesh object every time.
            get
            {
                if (_mesh == null)
                {
                    _mesh = new Mesh();
                }
                return _mesh;
            }
            set { _mesh = value; }
        }
    }

    public sealed class Mesh : Object
    {
        [SerializeField] private Vector3[] _vertices = new Vector3[0];

        public Bounds bounds { get; set; }

        // A copy each way, as in Unity.
        public Vector3[] vertices
        {
            get { return (Vector3[])_vertices.Clone(); }
            set { _vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public void RecalculateBounds()
        {
            if (_vertices.Length == 0)
            {
                bounds = new Bounds(new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f));
                return;
            }
            Vector3 min = _vertices[0], max = _vertices[0];
            foreach (Vector3 v in _vertices)
            {
                min = new Vector3(System.Math.Min(min.x, v.x), System.Math.Min(min.y, v.y), System.Math.Min(min.z, v.z));
                max = new Vector3(System.Math.Max(max.x, v.x), System.Math.Max(max.y, v.y), System.Math.Max(max.z, v.z));
            }
            bounds = new Bounds(
                new Vector3((min.x + max.x) * 0.5f, (min.y + max.y) * 0.5f, (min.z + max.z) * 0.5f),
                new Vector3(max.x - min.x, max.y - min.y, max.z - min.z));
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<int, float> _floats = new Dictionary<int, float>();
        private readonly Dictionary<int, Color> _colors = new Dictionary<int, Color>();
        private readonly Dictionary<int, Texture> _textures = new Dictionary<int, Texture>();
        private readonly Dictionary<int, Vector2> _offsets = new Dictionary<int, Vector2>();

        private Material() { }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            _floats = new Dictionary<int, float>(source._floats);
            _colors = new Dictionary<int, Color>(source._colors);
            _textures = new Dictionary<int, Texture>(source._textures);
            _offsets = new Dictionary<int, Vector2>(source._offsets);
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        // A property counts as present once a value has been set for it.
        public bool HasProperty(int nameID)
        {
            return _floats.ContainsKey(nameID) || _colors.ContainsKey(nameID) || _textures.ContainsKey(nameID) || _offsets.ContainsKey(nameID);
        }

        public void SetFloat(int nameID, float value) { _floats[nameID] = value; }
        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }

        public float GetFloat(int nameID)
        {
            float v;
            return _floats.TryGetValue(nameID, out v) ? v : 0f;
        }

        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }

        public void SetColor(int nameID, Color value) { _colors[nameID] = value; }
        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }

        public Color GetColor(int nameID)
        {
            Color c;
            return _colors.TryGetValue(nameID, out c) ? c : new Color(0f, 0f, 0f, 0f);
        }

        public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }

        public void SetTexture(string name, Texture value) { _textures[Shader.PropertyToID(name)] = value; }

        public void SetTextureOffset(string name, Vector2 value) { _offsets[Shader.PropertyToID(name)] = value; }
    }

    public sealed class MaterialPropertyBlock
    {
        private readonly Dictionary<int, float> _floats;

        public MaterialPropertyBlock()
        {
            _floats = new Dictionary<int, float>();
        }

        internal MaterialPropertyBlock(MaterialPropertyBlock source)
        {
            _floats = new Dictionary<int, float>(source._floats);
        }

        public void SetFloat(int nameID, float value) { _floats[nameID] = value; }
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();

        /// <summary>
        /// Always true here, while Unity reports whether the shader can run on the current graphics
        /// hardware.
        /// </summary>
        public bool isSupported { get { return true; } }

        public static int PropertyToID(string name)
        {
            lock (s_Ids)
            {
                int id;
                if (!s_Ids.TryGetValue(name ?? "", out id))
                {
                    id = s_Ids.Count + 1;
                    s_Ids[name ?? ""] = id;
                }
                return id;
            }
        }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public sealed class Sprite : Object
    {
        /// <summary>
        /// Nothing sets this in the stub, so every sprite's rectangle keeps its default value; in
        /// Unity it is the sprite's area on its texture.
        /// </summary>
        public Rect rect { get; private set; }
    }

    public sealed class Flare : Object { }

    public sealed class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public Flare flare { get; set; }

        // No lighting is baked here.
        public bool isBaked { get { return false; } }
    }

    public class Projector : Behaviour { }

    public sealed class Terrain : Behaviour { }
}
