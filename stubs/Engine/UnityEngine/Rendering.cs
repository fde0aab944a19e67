// Stand-in for UnityEngine's render-side types (Camera, Renderer, Material, Shader, Mesh, Texture, Sprite, Light, Graphics,
// RenderSettings, QualitySettings ...): plain components/objects that hold the state callers set and draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's rendering types (cameras, shaders, materials, renderers, meshes, textures,
    /// sprites, lights and global render and quality settings) as objects that keep whatever values
    /// callers assign and draw nothing. Camera converts points with matrices built from its own
    /// fields and Screen. Material and Mesh keep their data in in-memory tables and arrays.
    /// </summary>
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20, ETC_RGB4 = 34, ETC2_RGBA8 = 47, ASTC_4x4 = 48 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, ARGB2101010 = 8, DefaultHDR = 9, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14, RHalf = 15, R8 = 16 }
    public enum RenderTextureReadWrite { Default, Linear, sRGB }
    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }
    public enum LightType { Spot, Directional, Point, Area }
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

    public class Camera : Behaviour
    {
        static readonly List<Camera> s_All = new List<Camera>();
        public Camera() { s_All.Add(this); }
        /// <summary>
        /// When no active camera is tagged MainCamera, this falls back to any active camera,
        /// whereas Unity returns null.
        /// </summary>
        public static Camera main => s_All.FirstOrDefault(c => c && c.isActiveAndEnabled && c.gameObject.CompareTag("MainCamera")) ?? s_All.FirstOrDefault(c => c && c.isActiveAndEnabled);
        /// <summary>
        /// This always returns the same camera as main; in Unity it is null outside rendering
        /// callbacks.
        /// </summary>
        public static Camera current => main;
        public static Camera[] allCameras => s_All.Where(c => c && c.isActiveAndEnabled).ToArray();
        public static int allCamerasCount => allCameras.Length;

        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public float aspect { get => m_Aspect ?? (float)pixelWidth / Math.Max(1, pixelHeight); set => m_Aspect = value; }
        float? m_Aspect;
        public int cullingMask { get; set; } = -1;
        public int eventMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0);
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Rect pixelRect { get => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); set => rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        public int pixelWidth => targetTexture != null ? targetTexture.width : (int)(rect.width * Screen.width);
        public int pixelHeight => targetTexture != null ? targetTexture.height : (int)(rect.height * Screen.height);
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; }
        public bool useOcclusionCulling { get; set; } = true;
        public DepthTextureMode depthTextureMode { get; set; }
        public bool stereoEnabled => false;
        public float[] layerCullDistances { get; set; } = new float[32];

        public Matrix4x4 projectionMatrix
        {
            get => m_Proj ?? (orthographic ? Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane) : Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane));
            set => m_Proj = value;
        }
        Matrix4x4? m_Proj;
        public void ResetProjectionMatrix() => m_Proj = null;
        public Matrix4x4 worldToCameraMatrix => Matrix4x4.Scale(new Vector3(1, 1, -1)) * transform.worldToLocalMatrix;
        public Matrix4x4 cameraToWorldMatrix => worldToCameraMatrix.inverse;

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var v = projectionMatrix * (worldToCameraMatrix * new Vector4(p.x, p.y, p.z, 1));
            var w = v.w == 0 ? 1 : v.w;
            return new Vector3((v.x / w + 1) * 0.5f, (v.y / w + 1) * 0.5f, -(worldToCameraMatrix.MultiplyPoint(p)).z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            var inv = (projectionMatrix * worldToCameraMatrix).inverse;
            var zc = p.z;
            var ndcNear = inv.MultiplyPoint(new Vector3(p.x * 2 - 1, p.y * 2 - 1, -1));
            var ndcFar = inv.MultiplyPoint(new Vector3(p.x * 2 - 1, p.y * 2 - 1, 1));
            var dir = ndcFar - ndcNear;
            var fwd = transform.forward;
            var denom = Vector3.Dot(dir, fwd);
            if (Math.Abs(denom) < 1e-8f) return ndcNear;
            var t = (zc - Vector3.Dot(ndcNear - transform.position, fwd)) / denom;
            return ndcNear + dir * t;
        }
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));
        public Vector3 ViewportToScreenPoint(Vector3 p) { var r = pixelRect; return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { var r = pixelRect; return new Vector3((p.x - r.x) / Math.Max(1, r.width), (p.y - r.y) / Math.Max(1, r.height), p.z); }
        public Ray ViewportPointToRay(Vector3 p)
        {
            var a = ViewportToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            var b = ViewportToWorldPoint(new Vector3(p.x, p.y, farClipPlane));
            return new Ray(a, b - a);
        }
        public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(ScreenToViewportPoint(p));
        /// <summary>
        /// Render, RenderWithShader and the replacement-shader calls are empty: no image is
        /// produced and targetTexture keeps its contents.
        /// </summary>
        public void Render() { }
        public void RenderWithShader(Shader shader, string replacementTag) { }
        public void SetReplacementShader(Shader shader, string replacementTag) { }
        public void ResetReplacementShader() { }
        public void CopyFrom(Camera other)
        {
            fieldOfView = other.fieldOfView; orthographicSize = other.orthographicSize; orthographic = other.orthographic; nearClipPlane = other.nearClipPlane;
            farClipPlane = other.farClipPlane; depth = other.depth; cullingMask = other.cullingMask; clearFlags = other.clearFlags; backgroundColor = other.backgroundColor;
            rect = other.rect; targetTexture = other.targetTexture; transform.position = other.transform.position; transform.rotation = other.transform.rotation;
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        /// <summary>
        /// An unknown name still gives a new Shader here, while Unity returns null when the shader
        /// is not found.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) { lock (s_Ids) { if (!s_Ids.TryGetValue(name, out var id)) s_Ids[name] = id = s_Ids.Count + 1; return id; } }
        /// <summary>
        /// Global shader values are dropped by these setters, unlike Unity, which stores them for
        /// later reads.
        /// </summary>
        public static void SetGlobalFloat(string name, float v) { }
        public static void SetGlobalColor(string name, Color v) { }
        public static void SetGlobalVector(string name, Vector4 v) { }
        public static void SetGlobalTexture(string name, Texture v) { }
        public static void EnableKeyword(string k) { }
        public static void DisableKeyword(string k) { }
        public bool isSupported => true;
        public int renderQueue => 2000;
        public int maximumLOD { get; set; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        readonly HashSet<string> m_Keywords = new HashSet<string>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; renderQueue = source.renderQueue;
            foreach (var p in source.m_Props) m_Props[p.Key] = p.Value;
            foreach (var k in source.m_Keywords) m_Keywords.Add(k);
        }
        public Material() { }
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public int passCount => 1;
        public string[] shaderKeywords { get => m_Keywords.ToArray(); set { m_Keywords.Clear(); foreach (var k in value) m_Keywords.Add(k); } }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }

        static string N(int id) => "#" + id;
        T Get<T>(string n, T d) => m_Props.TryGetValue(n, out var v) && v is T t ? t : d;
        /// <summary>
        /// Both overloads report true for any property, whereas Unity returns false for names the
        /// shader does not declare.
        /// </summary>
        public bool HasProperty(string n) => true;
        public bool HasProperty(int id) => true;
        public void SetColor(string n, Color c) => m_Props[n] = c;
        /// <summary>
        /// ID overloads store under a separate key, so a value set by name is not found by its
        /// PropertyToID ID, unlike Unity, where both refer to one property.
        /// </summary>
        public void SetColor(int id, Color c) => m_Props[N(id)] = c;
        public Color GetColor(string n) => Get(n, Color.white);
        public Color GetColor(int id) => Get(N(id), Color.white);
        public void SetFloat(string n, float v) => m_Props[n] = v;
        public void SetFloat(int id, float v) => m_Props[N(id)] = v;
        public float GetFloat(string n) => Get(n, 0f);
        public float GetFloat(int id) => Get(N(id), 0f);
        public void SetInt(string n, int v) => m_Props[n] = (float)v;
        public void SetInt(int id, int v) => m_Props[N(id)] = (float)v;
        public int GetInt(string n) => (int)Get(n, 0f);
        public void SetVector(string n, Vector4 v) => m_Props[n] = v;
        public void SetVector(int id, Vector4 v) => m_Props[N(id)] = v;
        public Vector4 GetVector(string n) => Get(n, Vector4.zero);
        public Vector4 GetVector(int id) => Get(N(id), Vector4.zero);
        public void SetMatrix(string n, Matrix4x4 v) => m_Props[n] = v;
        public void SetMatrix(int id, Matrix4x4 v) => m_Props[N(id)] = v;
        public Matrix4x4 GetMatrix(string n) => Get(n, Matrix4x4.identity);
        public void SetTexture(string n, Texture t) => m_Props[n] = t;
        public void SetTexture(int id, Texture t) => m_Props[N(id)] = t;
        public Texture GetTexture(string n) => Get<Texture>(n, null);
        public Texture GetTexture(int id) => Get<Texture>(N(id), null);
        public void SetTextureOffset(string n, Vector2 v) => m_Props[n + "_ST_offset"] = v;
        public void SetTextureOffset(int id, Vector2 v) => m_Props[N(id) + "_ST_offset"] = v;
        public Vector2 GetTextureOffset(string n) => Get(n + "_ST_offset", Vector2.zero);
        public void SetTextureScale(string n, Vector2 v) => m_Props[n + "_ST_scale"] = v;
        public void SetTextureScale(int id, Vector2 v) => m_Props[N(id) + "_ST_scale"] = v;
        public Vector2 GetTextureScale(string n) => Get(n + "_ST_scale", Vector2.one);
        public void SetFloatArray(string n, float[] v) => m_Props[n] = v;
        public void SetVectorArray(string n, Vector4[] v) => m_Props[n] = v;
        public void SetColorArray(string n, Color[] v) => m_Props[n] = v;
        public void EnableKeyword(string k) => m_Keywords.Add(k);
        public void DisableKeyword(string k) => m_Keywords.Remove(k);
        public bool IsKeywordEnabled(string k) => m_Keywords.Contains(k);
        public void CopyPropertiesFromMaterial(Material m) { foreach (var p in m.m_Props) m_Props[p.Key] = p.Value; }
        public bool SetPass(int pass) => true;
        public void SetOverrideTag(string tag, string value) { }
    }

    public class Renderer : Component
    {
        Material[] m_Shared = new Material[0];
        bool m_Instanced;
        public bool enabled { get; set; } = true;
        /// <summary>
        /// This depends only on enabled and the object being active; Unity reports visibility only
        /// when some camera actually sees the renderer.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool receiveShadows { get; set; }
        public ShadowCastingMode shadowCastingMode { get; set; }
        public int lightmapIndex { get; set; } = -1;
        /// <summary>
        /// The box is centred on the transform position and sized from mesh size times lossy scale,
        /// ignoring rotation and the mesh bounds centre, unlike Unity's world-space bounds.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, lossyScaleBounds());
        Vector3 lossyScaleBounds() { var mf = GetComponent<MeshFilter>(); var s = mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds.size : Vector3.one; return Vector3.Scale(s, transform.lossyScale); }
        public Material sharedMaterial { get => m_Shared.Length > 0 ? m_Shared[0] : null; set { if (m_Shared.Length == 0) m_Shared = new Material[1]; m_Shared[0] = value; } }
        public Material[] sharedMaterials { get => (Material[])m_Shared.Clone(); set => m_Shared = value ?? new Material[0]; }
        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set => sharedMaterial = value;
        }
        public Material[] materials { get { Instance(); return sharedMaterials; } set => sharedMaterials = value; }
        void Instance()
        {
            if (m_Instanced) return;
            m_Instanced = true;
            if (m_Shared.Length == 0) m_Shared = new[] { new Material() };
            for (int i = 0; i < m_Shared.Length; i++) if (m_Shared[i] != null) m_Shared[i] = new Material(m_Shared[i]) { name = m_Shared[i].name + " (Instance)" };
        }
    }

    public class MeshRenderer : Renderer { public Mesh additionalVertexStreams { get; set; } }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; }
    }
    public class LineRenderer : Renderer
    {
        Vector3[] m_Points = new Vector3[0];
        public int positionCount { get => m_Points.Length; set => Array.Resize(ref m_Points, value); }
        public void SetPosition(int i, Vector3 p) => m_Points[i] = p;
        public Vector3 GetPosition(int i) => m_Points[i];
        public void SetPositions(Vector3[] p) => m_Points = (Vector3[])p.Clone();
        public void SetVertexCount(int n) => positionCount = n;
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public void SetWidth(float s, float e) { startWidth = s; endWidth = e; }
        public void SetColors(Color s, Color e) { startColor = s; endColor = e; }
    }
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }
        public Bounds localBounds { get; set; }
        public void BakeMesh(Mesh mesh) { if (sharedMesh != null) mesh.CopyFrom(sharedMesh); }
        public float GetBlendShapeWeight(int i) => 0;
        public void SetBlendShapeWeight(int i, float w) { }
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_Mesh;
        bool m_Instanced;
        public Mesh sharedMesh { get => m_Mesh; set { m_Mesh = value; m_Instanced = false; } }
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) { m_Mesh = new Mesh(); m_Instanced = true; }
                else if (!m_Instanced) { var m = new Mesh(); m.CopyFrom(m_Mesh); m.name = m_Mesh.name + " Instance"; m_Mesh = m; m_Instanced = true; }
                return m_Mesh;
            }
            set { m_Mesh = value; m_Instanced = true; }
        }
    }

    public struct BoneWeight
    {
        public float weight0, weight1, weight2, weight3;
        public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }

    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        int[][] m_SubMeshes = { new int[0] };
        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set { m_Vertices = (Vector3[])(value ?? new Vector3[0]).Clone(); } }
        public int vertexCount => m_Vertices.Length;
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Vector2[] uv3 { get; set; } = new Vector2[0];
        public Vector2[] uv4 { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32 { get => colors.Select(c => (Color32)c).ToArray(); set => colors = value.Select(c => (Color)c).ToArray(); }
        public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
        public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
        public int[] triangles { get => m_SubMeshes.SelectMany(s => s).ToArray(); set { m_SubMeshes = new[] { (int[])(value ?? new int[0]).Clone() }; } }
        public int subMeshCount { get => m_SubMeshes.Length; set { Array.Resize(ref m_SubMeshes, Math.Max(1, value)); for (int i = 0; i < m_SubMeshes.Length; i++) if (m_SubMeshes[i] == null) m_SubMeshes[i] = new int[0]; } }
        public Bounds bounds { get; set; }
        public bool isReadable => true;
        /// <summary>
        /// An index past the last submesh grows subMeshCount here, where Unity rejects it. Indices
        /// are not checked against the vertex count.
        /// </summary>
        public void SetTriangles(int[] t, int sub) { if (sub >= m_SubMeshes.Length) subMeshCount = sub + 1; m_SubMeshes[sub] = (int[])t.Clone(); }
        public void SetTriangles(List<int> t, int sub) => SetTriangles(t.ToArray(), sub);
        public int[] GetTriangles(int sub) => (int[])m_SubMeshes[sub].Clone();
        public int[] GetIndices(int sub) => GetTriangles(sub);
        /// <summary>
        /// The topology argument is ignored, so every index list is stored and returned as
        /// triangles.
        /// </summary>
        public void SetIndices(int[] indices, MeshTopology topology, int sub) => SetTriangles(indices, sub);
        public void SetVertices(List<Vector3> v) => vertices = v.ToArray();
        public void SetNormals(List<Vector3> v) => normals = v.ToArray();
        public void SetColors(List<Color> v) => colors = v.ToArray();
        public void SetColors(List<Color32> v) => colors32 = v.ToArray();
        public void SetUVs(int channel, List<Vector2> v) { if (channel == 0) uv = v.ToArray(); else if (channel == 1) uv2 = v.ToArray(); else if (channel == 2) uv3 = v.ToArray(); else uv4 = v.ToArray(); }
        public void SetTangents(List<Vector4> v) => tangents = v.ToArray();
        public void GetVertices(List<Vector3> v) { v.Clear(); v.AddRange(m_Vertices); }
        public void Clear() => Clear(true);
        public void Clear(bool keepVertexLayout)
        {
            m_Vertices = new Vector3[0]; m_SubMeshes = new[] { new int[0] }; normals = new Vector3[0]; tangents = new Vector4[0];
            uv = uv2 = uv3 = uv4 = new Vector2[0]; colors = new Color[0]; boneWeights = new BoneWeight[0];
        }
        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = default; return; }
            var b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (var v in m_Vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void RecalculateNormals()
        {
            var n = new Vector3[m_Vertices.Length];
            foreach (var sub in m_SubMeshes)
                for (int i = 0; i + 2 < sub.Length; i += 3)
                {
                    var f = Vector3.Cross(m_Vertices[sub[i + 1]] - m_Vertices[sub[i]], m_Vertices[sub[i + 2]] - m_Vertices[sub[i]]);
                    n[sub[i]] += f; n[sub[i + 1]] += f; n[sub[i + 2]] += f;
                }
            normals = n.Select(v => v.normalized).ToArray();
        }
        /// <summary>
        /// Tangents are only zero-filled to the vertex count, not computed as in Unity.
        /// </summary>
        public void RecalculateTangents() { tangents = new Vector4[m_Vertices.Length]; }
        public void MarkDynamic() { }
        public void UploadMeshData(bool markNoLongerReadable) { }
        public void Optimize() { }
        internal void CopyFrom(Mesh m)
        {
            m_Vertices = (Vector3[])m.m_Vertices.Clone(); m_SubMeshes = m.m_SubMeshes.Select(s => (int[])s.Clone()).ToArray();
            normals = m.normals; tangents = m.tangents; uv = m.uv; uv2 = m.uv2; uv3 = m.uv3; uv4 = m.uv4; colors = m.colors; boneWeights = m.boneWeights; bindposes = m.bindposes; bounds = m.bounds;
        }
        public void CombineMeshes(CombineInstance[] combine) => CombineMeshes(combine, true, true);
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) => CombineMeshes(combine, mergeSubMeshes, true);
        public void CombineMeshes(CombineInstance[] combine, bool combineMeshes, bool useMatrices) => Combine(combine, combineMeshes, useMatrices);
        void Combine(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            var verts = new List<Vector3>(); var norms = new List<Vector3>(); var uvs = new List<Vector2>(); var cols = new List<Color>(); var subs = new List<List<int>>();
            foreach (var c in combine)
            {
                if (c.mesh == null) continue;
                var offset = verts.Count; var m = c.transform;
                verts.AddRange(c.mesh.m_Vertices.Select(v => useMatrices ? m.MultiplyPoint3x4(v) : v));
                norms.AddRange(c.mesh.normals.Select(v => useMatrices ? m.MultiplyVector(v).normalized : v));
                uvs.AddRange(c.mesh.uv); cols.AddRange(c.mesh.colors);
                var tris = c.mesh.GetTriangles(Math.Min(c.subMeshIndex, c.mesh.subMeshCount - 1)).Select(i => i + offset);
                if (mergeSubMeshes) { if (subs.Count == 0) subs.Add(new List<int>()); subs[0].AddRange(tris); }
                else subs.Add(tris.ToList());
            }
            m_Vertices = verts.ToArray(); normals = norms.ToArray(); uv = uvs.ToArray(); colors = cols.ToArray();
            m_SubMeshes = subs.Count == 0 ? new[] { new int[0] } : subs.Select(s => s.ToArray()).ToArray();
            RecalculateBounds();
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        /// <summary>
        /// U and V share one stored wrap mode, so setting either changes both, unlike Unity's
        /// separate axes.
        /// </summary>
        public TextureWrapMode wrapModeU { get => wrapMode; set => wrapMode = value; }
        public TextureWrapMode wrapModeV { get => wrapMode; set => wrapMode = value; }
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }
        /// <summary>
        /// This is always 1 here, even for textures made with mipChain true.
        /// </summary>
        public int mipmapCount => 1;
        public Vector2 texelSize => new Vector2(1f / Math.Max(1, width), 1f / Math.Max(1, height));
        public IntPtr GetNativeTexturePtr() => IntPtr.Zero;
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels;
        public Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; this.format = format; m_Pixels = new Color[width * height]; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear) : this(width, height, format, mipChain) { }
        public TextureFormat format { get; private set; }
        /// <summary>
        /// Each read makes a fresh 4x4 texture instead of returning one shared built-in texture as
        /// Unity does.
        /// </summary>
        public static Texture2D whiteTexture => Fill(Color.white);
        public static Texture2D blackTexture => Fill(Color.black);
        static Texture2D Fill(Color c) { var t = new Texture2D(4, 4); for (int i = 0; i < t.m_Pixels.Length; i++) t.m_Pixels[i] = c; return t; }
        public Color GetPixel(int x, int y) => m_Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        /// <summary>
        /// Sampling is nearest-pixel with no interpolation between texels.
        /// </summary>
        public Color GetPixelBilinear(float u, float v) => GetPixel((int)(u * width), (int)(v * height));
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = c; }
        public Color[] GetPixels() => (Color[])m_Pixels.Clone();
        public Color[] GetPixels(int x, int y, int w, int h) { var r = new Color[w * h]; for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) r[j * w + i] = GetPixel(x + i, y + j); return r; }
        public Color32[] GetPixels32() => m_Pixels.Select(c => (Color32)c).ToArray();
        public void SetPixels(Color[] colors) { m_Pixels = (Color[])colors.Clone(); }
        public void SetPixels(int x, int y, int w, int h, Color[] colors) { for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) SetPixel(x + i, y + j, colors[j * w + i]); }
        public void SetPixels32(Color32[] colors) { m_Pixels = colors.Select(c => (Color)c).ToArray(); }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public bool Resize(int w, int h) { width = w; height = h; m_Pixels = new Color[w * h]; return true; }
        /// <summary>
        /// ReadPixels is empty, so the texture keeps its previous pixels.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        public bool LoadImage(byte[] data) => LoadImage(data, false);
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            // reads the size from a PNG header; the pixels stay blank
            if (data != null && data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
                m_Pixels = new Color[width * height];
                return true;
            }
            // Any non-empty data that is not a PNG reports success here without changing size or
            // pixels, whereas Unity returns false for data it cannot decode.
            return data != null && data.Length > 0;
        }
        public void LoadRawTextureData(byte[] data) { }
        public byte[] GetRawTextureData() => new byte[width * height * 4];
        /// <summary>
        /// The encoders return empty arrays rather than image data.
        /// </summary>
        public byte[] EncodeToPNG() => new byte[0];
        public byte[] EncodeToJPG() => new byte[0];
        public byte[] EncodeToJPG(int quality) => new byte[0];
        public void Compress(bool highQuality) { }
        /// <summary>
        /// Every texture gets the full rect (0, 0, 1, 1), and this texture is not resized or filled
        /// as Unity's atlas packing would do.
        /// </summary>
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize = 2048, bool makeNoLongerReadable = false) => textures.Select(_ => new Rect(0, 0, 1, 1)).ToArray();
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth, format, RenderTextureReadWrite.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) { this.width = width; this.height = height; this.depth = depth; this.format = format; }
        public RenderTexture(RenderTexture other) : this(other.width, other.height, other.depth, other.format) { }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public bool useMipMap { get; set; }
        public bool autoGenerateMips { get; set; }
        public int antiAliasing { get; set; } = 1;
        public bool isPowerOfTwo { get; set; }
        public bool enableRandomWrite { get; set; }
        public static RenderTexture active { get; set; }
        public bool Create() { m_Created = true; return true; }
        public bool IsCreated() => m_Created;
        bool m_Created;
        public void Release() { m_Created = false; }
        public void DiscardContents() { }
        public void MarkRestoreExpected() { }
        /// <summary>
        /// Each call allocates a new texture instead of reusing Unity's pool of temporary textures.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depth = 0, RenderTextureFormat format = RenderTextureFormat.Default, RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default, int antiAliasing = 1)
            => new RenderTexture(width, height, depth, format, readWrite) { antiAliasing = antiAliasing };
        public static void ReleaseTemporary(RenderTexture temp) { temp?.Release(); }
    }

    public enum SpriteMeshType { FullRect, Tight }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect rect { get; set; }
        public Rect textureRect => rect;
        public Vector2 pivot { get; set; }
        public Vector4 border { get; set; }
        public float pixelsPerUnit { get; set; } = 100;
        /// <summary>
        /// The bounds are always centred on the origin, ignoring pivot, which in Unity shifts the
        /// centre.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
            => new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, border = border, name = texture?.name };
    }

    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1;
        public float range { get; set; } = 10;
        public float spotAngle { get; set; } = 30;
        public float shadowStrength { get; set; } = 1;
        public LightShadows shadows { get; set; }
        public int cullingMask { get; set; } = -1;
        public float bounceIntensity { get; set; } = 1;
    }
    public enum LightShadows { None, Hard, Soft }

    public static class Graphics
    {
        /// <summary>
        /// All Graphics calls are empty, so Blit and CopyTexture leave the destination unchanged.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
        public static void Blit(Texture source, Material mat) { }
        public static void Blit(Texture source, Material mat, int pass) { }
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) { }
        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix) { }
        public static void DrawTexture(Rect screenRect, Texture texture) { }
        public static void CopyTexture(Texture src, Texture dst) { }
        public static RenderTexture activeRenderTexture => RenderTexture.active;
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300;
        public static AmbientMode ambientMode { get; set; }
        public static Color ambientLight { get; set; } = Color.gray;
        public static Color ambientSkyColor { get; set; } = Color.gray;
        public static Color ambientEquatorColor { get; set; } = Color.gray;
        public static Color ambientGroundColor { get; set; } = Color.gray;
        public static float ambientIntensity { get; set; } = 1;
        public static Material skybox { get; set; }
        public static Light sun { get; set; }
        public static float reflectionIntensity { get; set; } = 1;
    }

    public static class QualitySettings
    {
        static int s_Level;
        public static string[] names { get; set; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int GetQualityLevel() => s_Level;
        public static void SetQualityLevel(int index) => s_Level = index;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => s_Level = index;
        public static int antiAliasing { get; set; }
        public static int pixelLightCount { get; set; } = 4;
        public static int vSyncCount { get; set; } = 1;
        public static int masterTextureLimit { get; set; }
        public static float lodBias { get; set; } = 1;
        public static ShadowQuality shadows { get; set; }
        public static float shadowDistance { get; set; } = 40;
        public static AnisotropicFiltering anisotropicFiltering { get; set; }
        public static bool softParticles { get; set; }
        public static int maximumLODLevel { get; set; }
    }
    public enum ShadowQuality { Disable, HardOnly, All }
    public enum AnisotropicFiltering { Disable, Enable, ForceEnable }
}

namespace UnityEngine.Rendering
{
    public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        readonly Dictionary<string, Sprite> m_Sprites = new Dictionary<string, Sprite>();
        public int spriteCount => m_Sprites.Count;
        /// <summary>
        /// An unknown name creates and caches a new sprite with a fresh texture, whereas Unity
        /// returns null for sprites not in the atlas.
        /// </summary>
        public Sprite GetSprite(string name) { if (!m_Sprites.TryGetValue(name, out var s)) m_Sprites[name] = s = new Sprite { name = name, texture = new Texture2D() }; return s; }
        public int GetSprites(Sprite[] sprites) { var a = m_Sprites.Values.ToArray(); Array.Copy(a, sprites, Math.Min(a.Length, sprites.Length)); return a.Length; }
        public bool CanBindTo(Sprite sprite) => true;
    }
}
