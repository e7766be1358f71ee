// Stand-in for the Unity engine (UnityEngine): renderers, meshes, materials, textures, text meshes, projectors and particle systems (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material _material;
        int materialOwner;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial;
        /// <summary>
        /// Being enabled and active is enough here; Unity's isVisible is true only while some
        /// camera sees the renderer.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

        public Material material
        {
            get
            {
                // An instance made for a prefab is not shared by its clones: each makes its own, as in Unity.
                if (_material == null || materialOwner != GetInstanceID()) {
                    sharedMaterial = _material = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                    materialOwner = GetInstanceID();
                }
                return _material;
            }
        }

        public Bounds bounds
        {
            get
            {
                var filter = GetComponent<MeshFilter>();
                if (filter == null) return new Bounds(transform.position, Vector3.zero);
                Bounds b = filter.sharedMesh.bounds;
                return BoxMath.Of(transform, b.center, b.size);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Sprite : Object { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];

        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }

        public void SetPosition(int index, Vector3 position)
        {
            // An index past the end grows the array here, where Unity reports an out-of-bounds
            // error.
            if (index >= positions.Length) SetVertexCount(index + 1);
            positions[index] = position;
        }
    }

    public class MeshFilter : Component
    {
        Mesh _mesh;
        public Mesh mesh { get { return _mesh ?? (_mesh = new Mesh()); } set { _mesh = value; } }
        /// <summary>
        /// Reading sharedMesh creates an empty mesh when none is set, unlike Unity, where it stays
        /// null.
        /// </summary>
        public Mesh sharedMesh { get { return mesh; } }
    }

    public class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public Bounds bounds;

        public Vector3[] vertices
        {
            // The stored array itself is returned, so edits to it change the mesh; Unity returns a
            // copy.
            get { return _vertices; }
            set { _vertices = value; RecalculateBounds(); }
        }

        public void RecalculateBounds()
        {
            if (_vertices.Length == 0) { bounds = new Bounds(); return; }
            Vector3 lo = _vertices[0], hi = _vertices[0];
            foreach (var v in _vertices) { lo = Vector3.Min(lo, v); hi = Vector3.Max(hi, v); }
            bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
        }

        // Nothing reads normals: there is nothing to recalculate.
        public void RecalculateNormals() { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Color color = Color.white;
        public Texture mainTexture;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
        }

        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } }

        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 v;
            offsets.TryGetValue(propertyName, out v);
            return v;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Projector : Behaviour
    {
        public float farClipPlane = 100f;
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool loop;
        bool playing;
        float startedAt;

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
        }

        public bool IsAlive() { return playing && (loop || Time.time - startedAt < duration); }
    }
}
