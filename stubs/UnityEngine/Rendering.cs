// Stand-in for Unity's rendering types: they hold values and draw nothing; camera maths is real.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On
    }
}

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public enum RenderTextureFormat
    {
        Default = 7,
        R8 = 16
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public int cullingMask = -1;
        public Color backgroundColor;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public bool useOcclusionCulling = true;
        public bool allowHDR = true;
        public bool allowMSAA = true;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.isActiveAndEnabled && go.CompareTag("MainCamera"))
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Always the screen ratio and read-only, while Unity's follows the camera's viewport or
        /// target and can be set.
        /// </summary>
        public float aspect { get { return Screen.width / (float)Screen.height; } }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (orthographic)
                {
                    float w = orthographicSize * aspect;
                    return Matrix4x4.Ortho(-w, w, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
                }
                return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            }
        }

        // Camera space looks down -z, as in OpenGL.
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Matrix4x4 flip = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, -1));
                return flip * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
            }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            // Always a perspective ray, even when orthographic is set, while an orthographic Unity
            // camera casts parallel rays.
            float x = 2f * pos.x / Screen.width - 1f;
            float y = 2f * pos.y / Screen.height - 1f;
            Quaternion rot = transform.rotation;
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 dir = new Vector3(x * tan * aspect, y * tan, 1f);
            return new Ray(transform.position + rot * (dir * nearClipPlane), rot * dir);
        }

        /// <summary>
        /// Draws nothing, while Unity renders the view with the replacement shader.
        /// </summary>
        public void RenderWithShader(Shader shader, string replacementTag)
        {
        }
    }

    public class Texture : Object
    {
    }

    public class RenderTexture : Texture
    {
        public readonly int width;
        public readonly int height;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            // depth and format are dropped, while Unity's RenderTexture keeps both.
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, object> _globals = new Dictionary<string, object>();
        static readonly HashSet<string> _keywords = new HashSet<string>();

        public static void SetGlobalFloat(string name, float value)
        {
            _globals[name] = value;
        }

        public static void SetGlobalTexture(string name, Texture value)
        {
            _globals[name] = value;
        }

        public static void SetGlobalMatrix(string name, Matrix4x4 value)
        {
            _globals[name] = value;
        }

        public static Texture GetGlobalTexture(string name)
        {
            return _globals.TryGetValue(name, out object v) ? (Texture)v : null;
        }

        public static Matrix4x4 GetGlobalMatrix(string name)
        {
            return _globals.TryGetValue(name, out object v) ? (Matrix4x4)v : Matrix4x4.identity;
        }

        public static void EnableKeyword(string keyword)
        {
            _keywords.Add(keyword);
        }

        public static void DisableKeyword(string keyword)
        {
            _keywords.Remove(keyword);
        }

        public static bool IsKeywordEnabled(string keyword)
        {
            return _keywords.Contains(keyword);
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            color = source.color;
            shader = source.shader;
            name = source.name;
        }

        internal override Object CloneAsset()
        {
            return new Material(this);
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Color[] colors = new Color[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            triangles = new int[0];
            colors = new Color[0];
        }

        /// <summary>
        /// Empty here, while Unity computes the bounds from the vertices.
        /// </summary>
        public void RecalculateBounds()
        {
        }

        /// <summary>
        /// Empty here, while Unity computes normals from the triangles.
        /// </summary>
        public void RecalculateNormals()
        {
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        public bool receiveShadows = true;

        public Material material
        {
            // The shared material itself, while Unity's getter gives each renderer its own copy,
            // so here a change reaches every user.
            get { return sharedMaterial; }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class Animation : Behaviour
    {
        private string _clip;

        public bool Play(string animation)
        {
            // Any name plays and never stops, while Unity returns false for an unknown clip.
            _clip = animation;
            return true;
        }

        public bool IsPlaying(string name)
        {
            return _clip == name;
        }
    }

    public static class GL
    {
        // On the phone's OpenGL ES the engine's projection is the GPU's.
        public static Matrix4x4 GetGPUProjectionMatrix(Matrix4x4 proj, bool renderIntoTexture)
        {
            return proj;
        }
    }

    public static class SystemInfo
    {
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format)
        {
            return true;
        }
    }

    public struct LayerMask
    {
        static readonly List<string> _names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static int NameToLayer(string layerName)
        {
            // An unknown name is appended and given a new index, while Unity returns -1.
            if (!_names.Contains(layerName))
            {
                _names.Add(layerName);
            }
            return _names.IndexOf(layerName);
        }

    }
}
