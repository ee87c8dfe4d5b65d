// Stand-in for Unity's Camera, Renderer, Mesh, Material, Shader, textures, RenderTexture, Sprite and GL (engine stand-in; see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2
    }

    public sealed partial class Camera : Behaviour
    {
        [SerializeField] bool m_Orthographic;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] float m_NearClipPlane = 0.3f;
        [SerializeField] float m_FarClipPlane = 1000f;
        [SerializeField] float m_Depth;
        [SerializeField] int m_CullingMask = -1;
        [SerializeField] CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        [SerializeField] Color m_BackgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);

        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
        public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        /// <summary>
        /// Cameras here render to the screen only: the app sets no target texture.
        /// </summary>
        public RenderTexture targetTexture { get { return null; } }

        /// <summary>
        /// The screen's width over its height: the cameras keep the full-screen viewport rect
        /// and Unity's computed aspect.
        /// </summary>
        float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }

        /// <summary>
        /// The full screen: the app sets no viewport rect.
        /// </summary>
        public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }

        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }

        /// <summary>
        /// Of Unity's default field of view, 60 degrees (the app sets none).
        /// </summary>
        float TanHalfFov { get { return (float)Math.Tan(60f * 0.5f * Mathf.Deg2Rad); } }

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
    }

    public partial class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = new Material[0];
        bool m_Instanced;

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
    }

    public partial class MeshRenderer : Renderer
    {
    }

    public sealed partial class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;

        /// <summary>
        /// In this stub the getter returns the assigned mesh itself. In Unity, the first read of
        /// mesh duplicates an assigned mesh and returns the copy.
        /// </summary>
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

        /// <summary>
        /// The setter accepts any indices and leaves the bounds as they were. Unity rejects
        /// triangles that point past the vertex array with an error, and it recalculates bounds on
        /// assignment.
        /// </summary>
        public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = value == null ? new int[0] : (int[])value.Clone(); } }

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

        /// <summary>
        /// Any non-empty name gives a shader here, cached per name so repeated calls return the
        /// same object. Unity returns null for a shader it cannot find.
        /// </summary>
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
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
        public Color GetColor(string propertyName) { Color c; return m_Colors.TryGetValue(propertyName, out c) ? c : Color.white; }
        public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
        public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { Texture t; return m_Textures.TryGetValue(propertyName, out t) ? t : null; }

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
        Bilinear = 1
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0
    }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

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

        /// <summary>
        /// The format, mipmap and linear arguments are dropped, and only the sizes are kept,
        /// clamped at zero. Unity uses all of them to create the texture.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
        {
            m_Width = Math.Max(0, width);
            m_Height = Math.Max(0, height);
        }

        public override int width { get { return m_Width; } set { } }
        public override int height { get { return m_Height; } set { } }

        internal override Color[] NewPixels(int n)
        {
            Color[] p = new Color[n];
            for (int i = 0; i < n; i++) p[i] = Color.white;
            return p;
        }

        public Color[] GetPixels() { return (Color[])Pixels.Clone(); }

        /// <summary>
        /// The empty body does nothing, because the pixels exist only in the managed array that GL
        /// and ReadPixels use. Unity's Apply uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        /// <summary>Copies pixels of the active render texture (or, with none active, of the screen) into this texture.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }

        /// <summary>
        /// Pixels outside the source or the destination are silently skipped, and
        /// recalculateMipMaps is ignored. Unity reports a read outside the source as an error.
        /// </summary>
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

        /// <summary>
        /// The depth and format arguments are ignored, and only the size is kept. Unity uses them
        /// to allocate the render texture.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width;
            m_Height = height;
        }

        public override int width { get { return m_Width; } set { m_Width = value; } }
        public override int height { get { return m_Height; } set { m_Height = value; } }
        public bool useMipMap { get; set; }

        public static RenderTexture active { get { return s_Active; } set { s_Active = value; } }

        internal override Color[] NewPixels(int n)
        {
            return new Color[n];
        }

        public bool Create()
        {
            Color[] unused = Pixels;
            return true;
        }

        /// <summary>The painted pixels, bottom row first (for the host; Unity reads them back with Texture2D.ReadPixels).</summary>
        public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
    }

    public sealed partial class Sprite : Object
    {
        Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }

        /// <summary>
        /// The pivot and pixelsPerUnit are not stored. Unity keeps both in the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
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
        public static void LoadPixelMatrix() { s_Matrix = new MatrixState { Mode = MatrixMode.Pixel }; }

        public static void Begin(int mode)
        {
            s_Mode = mode;
            s_Vertices.Clear();
        }
        public static void Vertex3(float x, float y, float z) { s_Vertices.Add(new KeyValuePair<Vector3, Color?>(new Vector3(x, y, z), s_Color)); }
        /// <summary>
        /// The empty body means texture coordinates are discarded, since Fill draws no textures.
        /// </summary>
        public static void TexCoord2(float x, float y) { }

        /// <summary>
        /// Vertices are rasterized on the CPU into the target pixel array. Each triangle is filled
        /// with one flat color: the material's _Color times the first vertex's color. Z, textures,
        /// blending and depth testing are all ignored. Unity instead draws through the material's
        /// shader on the GPU. Modes other than TRIANGLES, TRIANGLE_STRIP and QUADS draw nothing
        /// here.
        /// </summary>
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

        /// <summary>
        /// Only the color is cleared; the depth flag and depth value are ignored, because this stub
        /// keeps no depth buffer. Unity clears the depth buffer as well.
        /// </summary>
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth)
        {
            if (!clearColor) return;
            int w, h;
            Color[] target = TargetPixels(out w, out h);
            for (int i = 0; i < target.Length; i++) target[i] = backgroundColor;
        }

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
