// Stand-ins for UnityEngine.Material, Shader, Mesh, the renderers and Graphics, and UnityEngine.Rendering's
// CommandBuffer: they keep the values they are given and draw nothing.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Shader : Object
    {
        Shader() { }

        /// <summary>
        /// Gives a shader for any name, where the engine gives null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        // Replaced, not changed, on every write, so a copy made by Instantiate keeps its own values.
        Dictionary<string, object> properties = new Dictionary<string, object> { { "_Color", Color.white } };

        public Shader shader { get; set; }
        public int renderQueue { get; set; }

        public Color color { get { return (Color)properties["_Color"]; } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return (Vector2)(Get("_MainTex_Offset") ?? Vector2.zero); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return (Vector2)(Get("_MainTex_Scale") ?? Vector2.one); } set { SetTextureScale("_MainTex", value); } }

        object Get(string name)
        {
            object value;
            return properties.TryGetValue(name, out value) ? value : null;
        }

        void Set(string name, object value)
        {
            properties = new Dictionary<string, object>(properties);
            properties[name] = value;
        }

        /// <summary>
        /// True only for _Color and names set on this material, where the engine answers from the
        /// shader's properties.
        /// </summary>
        public bool HasProperty(string name) { return properties.ContainsKey(name); }
        public void SetColor(string name, Color value) { Set(name, value); }
        public void SetFloat(string name, float value) { Set(name, value); }
        public void SetTexture(string name, Texture value) { Set(name, value); }
        public Texture GetTexture(string name) { return Get(name) as Texture; }
        public void SetTextureOffset(string name, Vector2 value) { Set(name + "_Offset", value); }
        public void SetTextureScale(string name, Vector2 value) { Set(name + "_Scale", value); }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Color[] colors { get; set; } = new Color[0];

        public Bounds bounds { get { return Enclosing(vertices); } }

        // The smallest axis-aligned box holding the points.
        internal static Bounds Enclosing(Vector3[] points)
        {
            if (points.Length == 0)
                return new Bounds();
            Vector3 min = points[0], max = points[0];
            foreach (Vector3 p in points)
            {
                min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
            }
            return new Bounds((min + max) / 2f, max - min);
        }

        public void Clear()
        {
            vertices = new Vector3[0];
            colors = new Color[0];
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        /// <summary>
        /// The engine gives the filter its own copy of a shared mesh on first read; here the shared
        /// mesh itself comes back, so edits reach every holder.
        /// </summary>
        public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
    }

    public class Renderer : Component
    {
        Material[] shared = { new Material() };
        bool ownCopies;

        public bool enabled { get; set; } = true;
        /// <summary>
        /// Always false here, while the engine gives true when any camera sees the renderer.
        /// </summary>
        public bool isVisible { get { return false; } }
        public bool receiveShadows { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        // As in the engine, the first read gives this renderer its own copies of its shared materials.
        public Material[] materials
        {
            get
            {
                if (!ownCopies)
                    shared = shared.Select(m => m != null ? Instantiate(m) : null).ToArray();
                ownCopies = true;
                return shared;
            }
        }

        public Material material { get { return materials[0]; } }

        public Material sharedMaterial
        {
            get { return shared[0]; }
            set
            {
                shared = new[] { value };
                ownCopies = false;
            }
        }

        internal override Component Clone()
        {
            Renderer r = (Renderer)base.Clone();
            r.ownCopies = false;
            return r;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones { get; set; } = new Transform[0];
        public Mesh sharedMesh { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;

        public void SetPositions(Vector3[] positions) { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void ExecuteCommandBuffer(CommandBuffer buffer) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
    public enum TextureDimension { Tex2D = 2, Cube = 4 }

    public class CommandBuffer
    {
        public void DrawRenderer(Renderer renderer, Material material) { }
    }
}
