// Stand-in for Unity's Camera, Renderer, Mesh, Material, Shader, textures, RenderTexture, Sprite and GL (engine stand-in; see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public sealed partial class Camera : Behaviour
    {
        [SerializeField] bool m_Orthographic;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] float m_NearClipPlane = 0.3f;
        [SerializeField] float m_FarClipPlane = 1000f;
        [SerializeField] Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        [SerializeField] float m_Depth;
        [SerializeField] int m_CullingMask = -1;
        [SerializeField] int m_EventMask = -1;
        [SerializeField] CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        [SerializeField] Color m_BackgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);
        [SerializeField] RenderTexture m_TargetTexture;
        [SerializeField] float m_Aspect = -1f;

        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public bool isOrthoGraphic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
        public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public int eventMask { get { return m_EventMask; } set { m_EventMask = value; } }
        public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }
        public bool useOcclusionCulling { get; set; }

        public float aspect
        {
            get { return m_Aspect > 0f ? m_Aspect : (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); }
            set { m_Aspect = value; }
        }

        public void ResetAspect() { m_Aspect = -1f; }

        float TargetWidth { get { return m_TargetTexture != null ? m_TargetTexture.width : Screen.width; } }
        float TargetHeight { get { return m_TargetTexture != null ? m_TargetTexture.height : Screen.height; } }

        public Rect pixelRect
        {
            get
            {
                float w = TargetWidth, h = TargetHeight;
                float x0 = Mathf.Clamp01(m_Rect.xMin), x1 = Mathf.Clamp01(m_Rect.xMax);
                float y0 = Mathf.Clamp01(m_Rect.yMin), y1 = Mathf.Clamp01(m_Rect.yMax);
                return new Rect(x0 * w, y0 * h, (x1 - x0) * w, (y1 - y0) * h);
            }
            set
            {
                float w = TargetWidth, h = TargetHeight;
                m_Rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }

        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }

        float TanHalfFov { get { return (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad); } }

        Vector3 ToCameraSpace(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }

        Vector3 FromCameraSpace(Vector3 local) { return transform.position + transform.rotation * local; }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = ToCameraSpace(position);
            float nx, ny;
            if (m_Orthographic)
            {
                nx = v.x / (m_OrthographicSize * aspect);
                ny = v.y / m_OrthographicSize;
            }
            else
            {
                float z = Math.Abs(v.z) < 1e-6f ? 1e-6f : v.z;
                nx = v.x / (z * TanHalfFov * aspect);
                ny = v.y / (z * TanHalfFov);
            }
            return new Vector3((nx + 1f) * 0.5f, (ny + 1f) * 0.5f, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float nx = position.x * 2f - 1f, ny = position.y * 2f - 1f;
            Vector3 v;
            if (m_Orthographic) v = new Vector3(nx * m_OrthographicSize * aspect, ny * m_OrthographicSize, position.z);
            else v = new Vector3(nx * position.z * TanHalfFov * aspect, ny * position.z * TanHalfFov, position.z);
            return FromCameraSpace(v);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.width > 0 ? (position.x - r.x) / r.width : 0f, r.height > 0 ? (position.y - r.y) / r.height : 0f, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        public Ray ScreenPointToRay(Vector3 position)
        {
            if (m_Orthographic)
            {
                Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
                return new Ray(origin, transform.forward);
            }
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(transform.position, far - transform.position);
        }

        public Ray ViewportPointToRay(Vector3 position) { return ScreenPointToRay(ViewportToScreenPoint(position)); }

        public void Render() { }

        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras)
                {
                    if (c.gameObject.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        public static Camera current { get { return null; } }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Object o in World.FindObjects(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabled) list.Add(c);
                }
                return list.ToArray();
            }
        }

        public static int allCamerasCount { get { return allCameras.Length; } }
    }

    public partial class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        bool m_Instanced;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }

        public Material sharedMaterial
        {
            get { return m_Materials != null && m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials == null || m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
                m_Instanced = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])(m_Materials ?? new Material[0]).Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        /// <summary>As Unity: the first access gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                Material shared = sharedMaterial;
                if (shared == null) return null;
                if (!m_Instanced)
                {
                    Material copy = new Material(shared);
                    copy.name = shared.name + " (Instance)";
                    m_Materials[0] = copy;
                    m_Instanced = true;
                }
                return m_Materials[0];
            }
            set
            {
                sharedMaterial = value;
                m_Instanced = true;
            }
        }

        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }

        public Bounds bounds
        {
            get
            {
                MeshFilter mf = GetComponent<MeshFilter>();
                if (mf == null || mf.sharedMesh == null) return new Bounds(transform.position, Vector3.zero);
                Bounds local = mf.sharedMesh.bounds;
                Bounds b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
                Vector3 min = local.min, max = local.max;
                for (int i = 0; i < 8; i++)
                {
                    b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z)));
                }
                return b;
            }
        }
    }

    public partial class MeshRenderer : Renderer
    {
    }

    public sealed partial class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) m_Mesh = new Mesh();
                return m_Mesh;
            }
            set { m_Mesh = value; }
        }
    }

    public sealed partial class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector2[] m_UV = new Vector2[0];
        Vector2[] m_UV2 = new Vector2[0];
        Vector3[] m_Normals = new Vector3[0];
        Color[] m_Colors = new Color[0];
        int[] m_Triangles = new int[0];
        Bounds m_Bounds;

        public Mesh() { }

        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])m_UV.Clone(); } set { m_UV = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }
        public Vector2[] uv2 { get { return (Vector2[])m_UV2.Clone(); } set { m_UV2 = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
        public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = value == null ? new Color[0] : (Color[])value.Clone(); } }

        public Color32[] colors32
        {
            get
            {
                Color32[] r = new Color32[m_Colors.Length];
                for (int i = 0; i < r.Length; i++) r[i] = m_Colors[i];
                return r;
            }
            set
            {
                m_Colors = new Color[value == null ? 0 : value.Length];
                for (int i = 0; i < m_Colors.Length; i++) m_Colors[i] = value[i];
            }
        }

        public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = value == null ? new int[0] : (int[])value.Clone(); } }
        public int vertexCount { get { return m_Vertices.Length; } }
        public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                m_Bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
            m_Bounds = b;
        }

        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[m_Vertices.Length];
            for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
            {
                int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
                if (a >= n.Length || b >= n.Length || c >= n.Length) continue;
                Vector3 face = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                n[a] += face;
                n[b] += face;
                n[c] += face;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            m_Normals = n;
        }

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_UV = new Vector2[0];
            m_UV2 = new Vector2[0];
            m_Normals = new Vector3[0];
            m_Colors = new Color[0];
            m_Triangles = new int[0];
        }

        public void MarkDynamic() { }

        internal override Object CloneAsset()
        {
            Mesh copy = new Mesh();
            copy.m_Vertices = (Vector3[])m_Vertices.Clone();
            copy.m_UV = (Vector2[])m_UV.Clone();
            copy.m_UV2 = (Vector2[])m_UV2.Clone();
            copy.m_Normals = (Vector3[])m_Normals.Clone();
            copy.m_Colors = (Color[])m_Colors.Clone();
            copy.m_Triangles = (int[])m_Triangles.Clone();
            copy.m_Bounds = m_Bounds;
            return copy;
        }
    }

    public sealed partial class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        Shader() { }

        public bool isSupported { get { return true; } }

        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            Shader s;
            if (!s_Shaders.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                s_Shaders[name] = s;
            }
            return s;
        }

        public static int PropertyToID(string name) { return name.GetHashCode(); }
    }

    public partial class Material : Object
    {
        Shader m_Shader;
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            CopyPropertiesFromMaterial(source);
            m_Shader = source.m_Shader;
            name = source.name;
        }

        public Material(string contents)
        {
            m_Shader = Shader.Find("Custom/Material");
        }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
        public int renderQueue { get; set; } = 2000;
        public int passCount { get { return 1; } }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public Vector2 mainTextureOffset
        {
            get { Vector4 v = GetVector("_MainTex_ST"); return new Vector2(v.z, v.w); }
            set { Vector4 v = GetTextureST(); v.z = value.x; v.w = value.y; m_Vectors["_MainTex_ST"] = v; }
        }

        public Vector2 mainTextureScale
        {
            get { Vector4 v = GetTextureST(); return new Vector2(v.x, v.y); }
            set { Vector4 v = GetTextureST(); v.x = value.x; v.y = value.y; m_Vectors["_MainTex_ST"] = v; }
        }

        Vector4 GetTextureST()
        {
            Vector4 v;
            return m_Vectors.TryGetValue("_MainTex_ST", out v) ? v : new Vector4(1, 1, 0, 0);
        }

        public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
        public Color GetColor(string propertyName) { Color c; return m_Colors.TryGetValue(propertyName, out c) ? c : Color.white; }
        public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
        public float GetFloat(string propertyName) { float f; return m_Floats.TryGetValue(propertyName, out f) ? f : 0f; }
        public void SetInt(string propertyName, int value) { SetFloat(propertyName, value); }
        public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }
        public void SetVector(string propertyName, Vector4 vector) { m_Vectors[propertyName] = vector; }
        public Vector4 GetVector(string propertyName) { Vector4 v; return m_Vectors.TryGetValue(propertyName, out v) ? v : Vector4.zero; }
        public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { Texture t; return m_Textures.TryGetValue(propertyName, out t) ? t : null; }

        public bool HasProperty(string propertyName)
        {
            return m_Colors.ContainsKey(propertyName) || m_Floats.ContainsKey(propertyName) || m_Vectors.ContainsKey(propertyName)
                || m_Textures.ContainsKey(propertyName) || propertyName == "_Color" || propertyName == "_MainTex";
        }

        /// <summary>Makes this the material that GL draws with (its _Color).</summary>
        public bool SetPass(int pass)
        {
            GL.s_Material = this;
            return true;
        }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            m_Colors = new Dictionary<string, Color>(mat.m_Colors);
            m_Floats = new Dictionary<string, float>(mat.m_Floats);
            m_Vectors = new Dictionary<string, Vector4>(mat.m_Vectors);
            m_Textures = new Dictionary<string, Texture>(mat.m_Textures);
        }

        internal override Object CloneAsset()
        {
            Material copy = new Material(this);
            return copy;
        }
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        RGB565 = 4,
        ARGB4444 = 5,
        Default = 7
    }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }
        public Vector2 texelSize { get { return new Vector2(width > 0 ? 1f / width : 0f, height > 0 ? 1f / height : 0f); } }

        /// <summary>Pixels, bottom row first, as GetPixels gives them.</summary>
        internal Color[] m_Pixels;

        internal Color[] Pixels
        {
            get
            {
                int n = Math.Max(0, width * height);
                if (m_Pixels == null || m_Pixels.Length != n) m_Pixels = NewPixels(n);
                return m_Pixels;
            }
        }

        internal virtual Color[] NewPixels(int n) { return new Color[n]; }

        internal override Object CloneAsset()
        {
            Texture copy = (Texture)base.CloneAsset();
            if (m_Pixels != null) copy.m_Pixels = (Color[])m_Pixels.Clone();
            return copy;
        }
    }

    public sealed partial class Texture2D : Texture
    {
        int m_Width;
        int m_Height;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
        {
            m_Width = Math.Max(0, width);
            m_Height = Math.Max(0, height);
            this.format = format;
        }

        public override int width { get { return m_Width; } set { } }
        public override int height { get { return m_Height; } set { } }
        public TextureFormat format { get; private set; }
        public int mipmapCount { get { return 1; } }

        internal override Color[] NewPixels(int n)
        {
            Color[] p = new Color[n];
            for (int i = 0; i < n; i++) p[i] = Color.white;
            return p;
        }

        public static Texture2D whiteTexture { get { return new Texture2D(4, 4); } }

        public static Texture2D blackTexture
        {
            get
            {
                Texture2D t = new Texture2D(4, 4);
                for (int i = 0; i < t.Pixels.Length; i++) t.Pixels[i] = new Color(0, 0, 0, 0);
                return t;
            }
        }

        public Color GetPixel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0) return Color.clear;
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return Pixels[y * m_Width + x];
        }

        public Color GetPixelBilinear(float u, float v)
        {
            return GetPixel((int)(u * m_Width), (int)(v * m_Height));
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            Pixels[y * m_Width + x] = color;
        }

        public Color[] GetPixels() { return (Color[])Pixels.Clone(); }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
            }
            return r;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != Pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, Pixels, colors.Length);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
            }
        }

        public Color32[] GetPixels32()
        {
            Color[] p = Pixels;
            Color32[] r = new Color32[p.Length];
            for (int i = 0; i < p.Length; i++) r[i] = p[i];
            return r;
        }

        public void SetPixels32(Color32[] colors)
        {
            Color[] p = Pixels;
            for (int i = 0; i < p.Length && i < colors.Length; i++) p[i] = colors[i];
        }

        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        public bool Resize(int width, int height)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = null;
            return true;
        }

        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            this.format = format;
            return Resize(width, height);
        }

        /// <summary>Copies pixels of the active render texture (or, with none active, of the screen) into this texture.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            int sw, sh;
            Color[] src = GL.TargetPixels(out sw, out sh);
            int x0 = (int)source.x, y0 = (int)source.y, w = (int)source.width, h = (int)source.height;
            Color[] dst = Pixels;
            for (int j = 0; j < h; j++)
            {
                int sy = y0 + j, dy = destY + j;
                if (sy < 0 || sy >= sh || dy < 0 || dy >= m_Height) continue;
                for (int i = 0; i < w; i++)
                {
                    int sx = x0 + i, dx = destX + i;
                    if (sx < 0 || sx >= sw || dx < 0 || dx >= m_Width) continue;
                    dst[dy * m_Width + dx] = src[sy * sw + sx];
                }
            }
        }
    }

    public partial class RenderTexture : Texture
    {
        static RenderTexture s_Active;
        int m_Width;
        int m_Height;
        bool m_Created;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
            this.format = format;
        }

        public override int width { get { return m_Width; } set { m_Width = value; } }
        public override int height { get { return m_Height; } set { m_Height = value; } }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public bool useMipMap { get; set; }
        public bool isPowerOfTwo { get; set; }
        public bool isCubemap { get; set; }
        public int antiAliasing { get; set; } = 1;

        public static RenderTexture active { get { return s_Active; } set { s_Active = value; } }

        internal override Color[] NewPixels(int n)
        {
            m_Created = true;
            return new Color[n];
        }

        public bool Create()
        {
            Color[] unused = Pixels;
            m_Created = true;
            return true;
        }

        public void Release()
        {
            m_Pixels = null;
            m_Created = false;
        }

        public bool IsCreated() { return m_Created; }

        public void DiscardContents() { }

        /// <summary>The painted pixels, bottom row first (for the host; Unity reads them back with Texture2D.ReadPixels).</summary>
        public Color[] GetPixels() { return (Color[])Pixels.Clone(); }

        public static RenderTexture GetTemporary(int width, int height) { return GetTemporary(width, height, 0); }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            return new RenderTexture(width, height, depthBuffer, format);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null) temp.Release();
        }
    }

    public sealed partial class Sprite : Object
    {
        Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            s.pixelsPerUnit = pixelsPerUnit > 0f ? pixelsPerUnit : 100f;
            if (texture != null) s.name = texture.name;
            return s;
        }
    }

    /// <summary>Immediate-mode drawing: quads and triangles are filled into the active render texture's pixels.</summary>
    public sealed partial class GL
    {
        public const int TRIANGLES = 4;
        public const int TRIANGLE_STRIP = 5;
        public const int QUADS = 7;
        public const int LINES = 1;

        enum MatrixMode
        {
            Identity,
            Ortho,
            Pixel,
            CustomPixel
        }

        struct MatrixState
        {
            public MatrixMode Mode;
            public float Left, Right, Bottom, Top;
        }

        internal static Material s_Material;
        static Color? s_Color;
        static int s_Mode = -1;
        static MatrixState s_Matrix = new MatrixState { Mode = MatrixMode.Pixel };
        static readonly Stack<MatrixState> s_Stack = new Stack<MatrixState>();
        static readonly List<KeyValuePair<Vector3, Color?>> s_Vertices = new List<KeyValuePair<Vector3, Color?>>();
        static Color[] s_Screen;
        static int s_ScreenW, s_ScreenH;

        public static void PushMatrix() { s_Stack.Push(s_Matrix); }

        public static void PopMatrix()
        {
            if (s_Stack.Count > 0) s_Matrix = s_Stack.Pop();
        }

        public static void LoadOrtho() { s_Matrix = new MatrixState { Mode = MatrixMode.Ortho }; }
        public static void LoadPixelMatrix() { s_Matrix = new MatrixState { Mode = MatrixMode.Pixel }; }

        public static void LoadPixelMatrix(float left, float right, float bottom, float top)
        {
            s_Matrix = new MatrixState { Mode = MatrixMode.CustomPixel, Left = left, Right = right, Bottom = bottom, Top = top };
        }

        public static void LoadIdentity() { s_Matrix = new MatrixState { Mode = MatrixMode.Identity }; }

        public static void Begin(int mode)
        {
            s_Mode = mode;
            s_Vertices.Clear();
        }

        public static void Color(Color c) { s_Color = c; }
        public static void Vertex3(float x, float y, float z) { s_Vertices.Add(new KeyValuePair<Vector3, Color?>(new Vector3(x, y, z), s_Color)); }
        public static void Vertex(Vector3 v) { Vertex3(v.x, v.y, v.z); }
        public static void TexCoord2(float x, float y) { }
        public static void TexCoord(Vector3 v) { }
        public static void TexCoord3(float x, float y, float z) { }
        public static void MultiTexCoord2(int unit, float x, float y) { }

        public static void End()
        {
            int w, h;
            Color[] target = TargetPixels(out w, out h);
            Color baseColor = s_Material != null ? s_Material.GetColor("_Color") : UnityEngine.Color.white;
            List<KeyValuePair<Vector3, Color?>> v = s_Vertices;
            if (s_Mode == QUADS)
            {
                for (int i = 0; i + 3 < v.Count; i += 4)
                {
                    Fill(target, w, h, v[i], v[i + 1], v[i + 2], baseColor);
                    Fill(target, w, h, v[i], v[i + 2], v[i + 3], baseColor);
                }
            }
            else if (s_Mode == TRIANGLES)
            {
                for (int i = 0; i + 2 < v.Count; i += 3) Fill(target, w, h, v[i], v[i + 1], v[i + 2], baseColor);
            }
            else if (s_Mode == TRIANGLE_STRIP)
            {
                for (int i = 0; i + 2 < v.Count; i++) Fill(target, w, h, v[i], v[i + 1], v[i + 2], baseColor);
            }
            s_Vertices.Clear();
            s_Mode = -1;
            s_Color = null;
        }

        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { Clear(clearDepth, clearColor, backgroundColor, 1f); }

        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth)
        {
            if (!clearColor) return;
            int w, h;
            Color[] target = TargetPixels(out w, out h);
            for (int i = 0; i < target.Length; i++) target[i] = backgroundColor;
        }

        public static void Viewport(Rect pixelRect) { }

        /// <summary>The pixels that GL draws into and ReadPixels reads: the active render texture, else the screen (white).</summary>
        internal static Color[] TargetPixels(out int width, out int height)
        {
            RenderTexture rt = RenderTexture.active;
            if (rt != null)
            {
                width = rt.width;
                height = rt.height;
                return rt.Pixels;
            }
            width = Screen.width;
            height = Screen.height;
            if (s_Screen == null || s_ScreenW != width || s_ScreenH != height)
            {
                s_ScreenW = width;
                s_ScreenH = height;
                s_Screen = new Color[Math.Max(0, width * height)];
                for (int i = 0; i < s_Screen.Length; i++) s_Screen[i] = UnityEngine.Color.white;
            }
            return s_Screen;
        }

        static Vector2 ToPixels(Vector3 p, int w, int h)
        {
            switch (s_Matrix.Mode)
            {
                case MatrixMode.Ortho: return new Vector2(p.x * w, p.y * h);
                case MatrixMode.Identity: return new Vector2((p.x + 1f) * 0.5f * w, (p.y + 1f) * 0.5f * h);
                case MatrixMode.CustomPixel:
                    return new Vector2((p.x - s_Matrix.Left) / (s_Matrix.Right - s_Matrix.Left) * w, (p.y - s_Matrix.Bottom) / (s_Matrix.Top - s_Matrix.Bottom) * h);
                default: return new Vector2(p.x, p.y);
            }
        }

        static float Edge(Vector2 a, Vector2 b, float px, float py) { return (b.x - a.x) * (py - a.y) - (b.y - a.y) * (px - a.x); }

        static void Fill(Color[] target, int w, int h, KeyValuePair<Vector3, Color?> va, KeyValuePair<Vector3, Color?> vb, KeyValuePair<Vector3, Color?> vc, Color baseColor)
        {
            Color color = va.Value.HasValue ? baseColor * va.Value.Value : baseColor;
            Vector2 a = ToPixels(va.Key, w, h), b = ToPixels(vb.Key, w, h), c = ToPixels(vc.Key, w, h);
            float area = Edge(a, b, c.x, c.y);
            if (Math.Abs(area) < 1e-6f) return;
            int x0 = Math.Max(0, (int)Math.Floor(Math.Min(a.x, Math.Min(b.x, c.x))));
            int x1 = Math.Min(w - 1, (int)Math.Ceiling(Math.Max(a.x, Math.Max(b.x, c.x))));
            int y0 = Math.Max(0, (int)Math.Floor(Math.Min(a.y, Math.Min(b.y, c.y))));
            int y1 = Math.Min(h - 1, (int)Math.Ceiling(Math.Max(a.y, Math.Max(b.y, c.y))));
            float sign = area > 0 ? 1f : -1f;
            for (int y = y0; y <= y1; y++)
            {
                float py = y + 0.5f;
                for (int x = x0; x <= x1; x++)
                {
                    float px = x + 0.5f;
                    if (Edge(a, b, px, py) * sign >= 0f && Edge(b, c, px, py) * sign >= 0f && Edge(c, a, px, py) * sign >= 0f)
                    {
                        target[y * w + x] = color;
                    }
                }
            }
        }

        internal static void Reset()
        {
            s_Material = null;
            s_Color = null;
            s_Mode = -1;
            s_Matrix = new MatrixState { Mode = MatrixMode.Pixel };
            s_Stack.Clear();
            s_Vertices.Clear();
            s_Screen = null;
        }
    }
}
