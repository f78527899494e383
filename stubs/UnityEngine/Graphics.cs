// Stand-in for the Unity engine (UnityEngine): textures, materials, shaders, meshes, renderers, cameras, animation.
// There is no renderer: these types hold what is set on them and compute sizes and coordinates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, ETC_RGB4 = 34 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }

	public class Texture : Object
	{
		protected int m_width, m_height;
		public virtual int width { get { return m_width; } set { m_width = value; } }
		public virtual int height { get { return m_height; } set { m_height = value; } }
		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
	}

	/// <summary>A texture of width x height pixels (kept as Color32, blank unless set); LoadImage reads the size from PNG/JPEG headers.</summary>
	public class Texture2D : Texture
	{
		private Color32[] m_pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// format and mipmap are ignored here, and pixels are always kept as Color32; in Unity they
		/// set the texture's format and whether it has a mip chain.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_width = Math.Max(width, 0); m_height = Math.Max(height, 0);
			m_pixels = new Color32[m_width * m_height];
		}

		/// <summary>
		/// Setting width or height on a Texture2D does nothing in this stub; in Unity the setter
		/// throws, and the size changes only through calls such as Resize or LoadImage.
		/// </summary>
		public override int width { get { return m_width; } set { } }
		public override int height { get { return m_height; } set { } }

		public bool Resize(int width, int height) { m_width = width; m_height = height; m_pixels = new Color32[width * height]; return true; }
		public void SetPixel(int x, int y, Color color) { if (Inside(x, y)) m_pixels[y * m_width + x] = color; }
		private bool Inside(int x, int y) { return x >= 0 && y >= 0 && x < m_width && y < m_height; }
		public Color32[] GetPixels32() { return (Color32[])m_pixels.Clone(); }
		public void SetPixels32(Color32[] colors) { if (colors.Length < m_pixels.Length) throw new ArgumentException("Array size must be at least width*height"); Array.Copy(colors, m_pixels, m_pixels.Length); }
		/// <summary>
		/// An empty body here; in Unity Apply uploads the pixels changed on the CPU to the GPU.
		/// </summary>
		public void Apply() { }
		/// <summary>
		/// Both arguments are ignored here; in Unity makeNoLongerReadable set to true releases the
		/// CPU copy, so later pixel reads fail.
		/// </summary>
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

		/// <summary>Copies the pixels of RenderTexture.active; with no renderer they are blank.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, false); }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, Color.clear);
		}

		/// <summary>Takes the image size from PNG or JPEG data; pixels stay blank (no decoder). False when the data is neither.</summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!ImageSize(data, out w, out h)) return false;
			Resize(w, h);
			return true;
		}

		internal static bool ImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null) return false;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return true;
			}
			if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length)
				{
					if (d[i] != 0xFF) { i++; continue; }
					byte marker = d[i + 1];
					if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7)) { i += 2; continue; }
					int len = (d[i + 2] << 8) | d[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						h = (d[i + 5] << 8) | d[i + 6];
						w = (d[i + 7] << 8) | d[i + 8];
						return true;
					}
					i += 2 + len;
				}
			}
			return false;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
	}

	/// <summary>A shader by name. Global values set here are kept and can be read back.</summary>
	public class Shader : Object
	{
		private static readonly Dictionary<string, float> s_floats = new Dictionary<string, float>();
		private static readonly Dictionary<string, Vector4> s_vectors = new Dictionary<string, Vector4>();
		private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
		private Shader(string name) { this.name = name; }

		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			Shader s;
			// Any non-empty name gives a shader here, made on the first request and reused after;
			// Unity's Shader.Find returns null for a name it cannot find.
			if (!s_shaders.TryGetValue(name, out s)) s_shaders[name] = s = new Shader(name);
			return s;
		}
		public static void SetGlobalFloat(string propertyName, float value) { s_floats[propertyName] = value; }
		public static void SetGlobalVector(string propertyName, Vector4 vec) { s_vectors[propertyName] = vec; }
	}

	/// <summary>A shader and its property values.</summary>
	public class Material : Object
	{
		private Dictionary<string, object> m_props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name;
			m_props = new Dictionary<string, object>(source.m_props);
		}

		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		private T Get<T>(string key, T fallback) { object v; return m_props.TryGetValue(key, out v) && v is T t ? t : fallback; }
		public void SetColor(string propertyName, Color c) { m_props[propertyName] = c; }
		public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetTexture(string propertyName, Texture t) { m_props[propertyName] = t; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }

		internal override Object ShallowClone()
		{
			Material m = (Material)base.ShallowClone();
			m.m_props = new Dictionary<string, object>(m_props);
			return m;
		}
	}

	/// <summary>Vertices, uvs, colours and index lists per submesh; bounds from the vertices.</summary>
	public class Mesh : Object
	{
		private Vector3[] m_vertices = new Vector3[0];
		private readonly List<int[]> m_indices = new List<int[]> { new int[0] };
		private readonly List<MeshTopology> m_topologies = new List<MeshTopology> { MeshTopology.Triangles };
		public Mesh() { }

		public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = (Vector3[])(value ?? new Vector3[0]).Clone(); RecalculateBounds(); } }
		public Bounds bounds { get; set; }
		private int subMeshCount
		{
			get { return m_indices.Count; }
			set
			{
				while (m_indices.Count < value) { m_indices.Add(new int[0]); m_topologies.Add(MeshTopology.Triangles); }
				while (m_indices.Count > Math.Max(value, 1)) { m_indices.RemoveAt(m_indices.Count - 1); m_topologies.RemoveAt(m_topologies.Count - 1); }
			}
		}
		public void SetIndices(int[] indices, MeshTopology topology, int submesh)
		{
			if (submesh >= subMeshCount) subMeshCount = submesh + 1;
			m_indices[submesh] = (int[])(indices ?? new int[0]).Clone();
			m_topologies[submesh] = topology;
		}
		public void RecalculateBounds()
		{
			if (m_vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(m_vertices[0], Vector3.zero);
			foreach (Vector3 v in m_vertices) b.Encapsulate(v);
			bounds = b;
		}
	}

	public class Renderer : Component
	{
		private Material[] m_materials = new Material[0];
		public bool enabled { get; set; } = true;
		public Material[] sharedMaterials { get { return (Material[])m_materials.Clone(); } set { m_materials = (Material[])(value ?? new Material[0]).Clone(); } }
		/// <summary>This renderer's own copies of its materials, made at first access as the engine does.</summary>
		public Material[] materials
		{
			get
			{
				if (!m_ownMaterials) { m_materials = m_materials.Select(m => m == null ? null : new Material(m)).ToArray(); m_ownMaterials = true; }
				return (Material[])m_materials.Clone();
			}
			set { m_materials = (Material[])(value ?? new Material[0]).Clone(); m_ownMaterials = true; }
		}
		private bool m_ownMaterials;
	}
	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		private Mesh m_mesh;
		private bool m_ownMesh;
		/// <summary>This filter's own copy of its mesh, made at first access as the engine does.</summary>
		public Mesh mesh
		{
			get
			{
				if (m_mesh == null) { m_mesh = new Mesh(); m_ownMesh = true; }
				else if (!m_ownMesh) { m_mesh = (Mesh)Instantiate(m_mesh); m_ownMesh = true; }
				return m_mesh;
			}
			set { m_mesh = value; m_ownMesh = true; }
		}
	}

	/// <summary>A camera: projection settings and the conversions between screen, viewport and world.</summary>
	public class Camera : Behaviour
	{
		private static readonly List<Camera> s_cameras = new List<Camera>();
		public Camera() { s_cameras.Add(this); }
		public static Camera[] allCameras { get { return s_cameras.Where(c => IsAlive(c) && c.isActiveAndEnabled).ToArray(); } }

		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture { get; set; }
		private float? m_aspect;
		public float aspect { get { return m_aspect ?? (pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight); } set { m_aspect = value; } }
		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
		}
		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }

		public Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * transform.worldToLocalMatrix; }
		}
		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (orthographic) return Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
				return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 cam = worldToCameraMatrix.MultiplyPoint(position);
			Vector4 clip = projectionMatrix * new Vector4(cam.x, cam.y, cam.z, 1f);
			float w = clip.w == 0f ? 1f : clip.w;
			return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -cam.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float x = position.x * 2f - 1f, y = position.y * 2f - 1f, dist = position.z;
			Vector3 cam;
			if (orthographic) cam = new Vector3(x * orthographicSize * aspect, y * orthographicSize, -dist);
			else
			{
				float halfH = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * dist;
				cam = new Vector3(x * halfH * aspect, y * halfH, -dist);
			}
			return worldToCameraMatrix.inverse.MultiplyPoint(cam);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return ViewportToWorldPoint(new Vector3(r.width == 0 ? 0 : (position.x - r.x) / r.width, r.height == 0 ? 0 : (position.y - r.y) / r.height, position.z));
		}
	}

	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public sealed class AnimationState
	{
		internal float m_startTime;
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled { get; set; }
		public float speed { get; set; } = 1f;
		public float length { get { return clip != null ? clip.length : 0f; } }
		public WrapMode wrapMode { get; set; }
	}

	/// <summary>Named clips and which of them play; a clip stops once its length has passed (unless it loops).</summary>
	public class Animation : Behaviour, IEnumerable
	{
		private readonly List<AnimationState> m_states = new List<AnimationState>();
		public WrapMode wrapMode { get; set; }

		public AnimationState this[string name] { get { return m_states.FirstOrDefault(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return m_states.ToList().GetEnumerator(); }
		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			m_states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip != null ? clip.wrapMode : WrapMode.Default });
		}
		public void RemoveClip(string clipName) { m_states.RemoveAll(s => s.name == clipName); }

		private bool Running(AnimationState s)
		{
			if (!s.enabled) return false;
			WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
			if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return true;
			return Time.time < s.m_startTime + s.length / Math.Max(Math.Abs(s.speed), 1e-6f);
		}
		public bool isPlaying { get { return m_states.Any(Running); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && Running(s); }
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			foreach (AnimationState o in m_states) if (o != s) o.enabled = false;
			s.enabled = true; s.m_startTime = Time.time;
			return true;
		}
		public void Stop() { foreach (AnimationState s in m_states) s.enabled = false; }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.enabled = false; }
		public void Rewind() { foreach (AnimationState s in m_states) s.m_startTime = Time.time; }
		public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.m_startTime = Time.time; }
	}
}
