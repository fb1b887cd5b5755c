// Stand-in for the Unity engine (not Unity's code): meshes, renderers, materials, textures, camera,
// sound, particles, animation and the UI, as plain holders of what the scripts set and read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine
{
    public class Mesh : Object
    {
        List<int[]> submeshes = new List<int[]> { new int[0] };
        public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];

        public Color32[] colors32
        {
            get => colors.Select(c => (Color32)c).ToArray();
            set => colors = value.Select(c => (Color)c).ToArray();
        }

        public int[] triangles { get => submeshes.SelectMany(t => t).ToArray(); set => submeshes = new List<int[]> { value }; }
        public int subMeshCount => submeshes.Count;
        public int vertexCount => vertices.Length;
        public int[] GetTriangles(int submesh) => submeshes[submesh];

        public void SetTriangles(int[] triangles, int submesh)
        {
            while (submeshes.Count <= submesh) submeshes.Add(new int[0]);
            submeshes[submesh] = triangles;
        }

        /// <summary>
        /// Does nothing here, unlike Unity, which recomputes the mesh bounds from the vertices.
        /// </summary>
        public void RecalculateBounds() { }

        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            int[] t = triangles;
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                Vector3 face = Vector3.Cross(vertices[t[i + 1]] - vertices[t[i]], vertices[t[i + 2]] - vertices[t[i]]);
                n[t[i]] += face; n[t[i + 1]] += face; n[t[i + 2]] += face;
            }
            normals = n.Select(v => v.normalized).ToArray();
        }

        internal override Object Copy()
        {
            var m = (Mesh)Shallow();
            m.submeshes = submeshes.ToList();
            return m;
        }
    }

    public class MeshFilter : Component
    {
        Mesh shared;
        bool own;
        public Mesh sharedMesh { get => shared; set { shared = value; own = false; } }

        // The first read gives the object its own copy, as in Unity.
        public Mesh mesh
        {
            get
            {
                if (!own && shared != null) { shared = Instantiate(shared); own = true; }
                return shared;
            }
        }
    }

    public class Renderer : Component
    {
        public Material[] materials = new Material[0];
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        public bool receiveShadows = true;
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public int renderQueue = 2000;
        public void SetTexture(string name, Texture texture) => textures[name] = texture;
        public Texture GetTexture(string name) => textures.GetValueOrDefault(name);
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y) => pixels[System.Math.Clamp(y, 0, height - 1) * width + System.Math.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color c) => pixels[y * width + x] = c;
    }

    public class RenderTexture : Texture
    {
        public bool isCubemap;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Camera : Behaviour
    {
        // No renderer here: the faces are not drawn.
        public bool RenderToCubemap(RenderTexture cubemap, int faceMask = 63) => cubemap.isCubemap;
    }

    public class ParticleSystem : Component
    {
        public float emissionRate, startSpeed;
        public Color startColor;
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public float pitch = 1, spatialBlend;
    }

    public class AnimationState
    {
        public float speed = 1;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        /// <summary>
        /// Any clip name gets a state, made on first use, unlike Unity, which gives null for a clip
        /// the component does not have.
        /// </summary>
        public AnimationState this[string clip] => states.TryGetValue(clip, out AnimationState s) ? s : states[clip] = new AnimationState();
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Sprite : Object { }

    public class CanvasRenderer
    {
        internal float alpha = 1;
        public float GetAlpha() => alpha;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();
        /// <summary>
        /// Sets the alpha at once and ignores duration and ignoreTimeScale, unlike Unity, which
        /// fades over the duration.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.alpha = alpha;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class InputField : Behaviour
    {
        public bool interactable = true;
    }
}
