// Stand-in for Unity's rendering objects: Renderer, MeshRenderer, Material, Shader, Texture, Texture2D, Mesh,
// MeshFilter, Light and Animation. Nothing is drawn; they hold their values (art is blank placeholders).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader> ();
		public Shader () { }
		Shader (string name) { m_name = name; }
		public static Shader Find (string name)
		{
			if (string.IsNullOrEmpty (name)) return null;
			Shader s;
			if (!shaders.TryGetValue (name, out s) || !s) shaders[name] = s = new Shader (name);
			return s;
		}
		public bool isSupported { get { return true; } }
		public int maximumLOD { get; set; }
		public static int PropertyToID (string name) { return name.GetHashCode (); }
	}

	public class Texture : Object
	{
		internal int m_width = 1, m_height = 1;
		public Texture () { }
		public Texture (string name) { m_name = name; }
		public virtual int width { get { return m_width; } set { m_width = value; } }
		public virtual int height { get { return m_height; } set { m_height = value; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; } = 1;
		public float mipMapBias { get; set; }
	}
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12 }

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D (int width, int height) : this (width, height, TextureFormat.ARGB32, true) { }
		public Texture2D (int width, int height, TextureFormat format, bool mipmap)
		{
			m_width = Math.Max (1, width); m_height = Math.Max (1, height);
			this.format = format;
			pixels = new Color[m_width * m_height];
		}
		public TextureFormat format { get; private set; }
		public int mipmapCount { get { return 1; } }
		public Color GetPixel (int x, int y)
		{
			x = Mathf.Clamp (x, 0, m_width - 1); y = Mathf.Clamp (y, 0, m_height - 1);
			return pixels[y * m_width + x];
		}
		public Color GetPixelBilinear (float u, float v) { return GetPixel ((int)(u * m_width), (int)(v * m_height)); }
		public void SetPixel (int x, int y, Color c) { if (x >= 0 && y >= 0 && x < m_width && y < m_height) pixels[y * m_width + x] = c; }
		public Color[] GetPixels () { return (Color[])pixels.Clone (); }
		public void SetPixels (Color[] colors) { Array.Copy (colors, pixels, Math.Min (colors.Length, pixels.Length)); }
		public Color32[] GetPixels32 () { return Array.ConvertAll (pixels, c => (Color32)c); }
		public void SetPixels32 (Color32[] colors) { for (int i = 0; i < Math.Min (colors.Length, pixels.Length); i++) pixels[i] = colors[i]; }
		public void Apply () { }
		public void Apply (bool updateMipmaps) { }
		public void Apply (bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize (int w, int h) { m_width = w; m_height = h; pixels = new Color[w * h]; return true; }
		public bool LoadImage (byte[] data) { return false; }
		public byte[] EncodeToPNG () { return new byte[0]; }
		public static Texture2D whiteTexture { get { Texture2D t = new Texture2D (1, 1); t.SetPixel (0, 0, Color.white); return t; } }
		public static Texture2D blackTexture { get { Texture2D t = new Texture2D (1, 1); t.SetPixel (0, 0, Color.black); return t; } }
	}

	public class Material : Object
	{
		Shader m_shader;
		readonly Dictionary<string, object> props = new Dictionary<string, object> ();
		public Material (Shader shader) { m_shader = shader; m_name = shader != null ? shader.name : ""; }
		public Material (Material source)
		{
			m_shader = source.m_shader; m_name = source.m_name;
			foreach (KeyValuePair<string, object> kv in source.props) props[kv.Key] = kv.Value;
		}
		public Material (string contents) { m_name = contents; }
		internal Material () { }
		public Shader shader { get { return m_shader; } set { m_shader = value; } }
		public Color color { get { return GetColor ("_Color"); } set { SetColor ("_Color", value); } }
		public Texture mainTexture { get { return GetTexture ("_MainTex"); } set { SetTexture ("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset ("_MainTex"); } set { SetTextureOffset ("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale ("_MainTex"); } set { SetTextureScale ("_MainTex", value); } }
		public int renderQueue { get; set; } = 2000;
		public int passCount { get { return 1; } }
		public bool HasProperty (string propertyName) { return props.ContainsKey (propertyName); }
		T Get<T> (string key, T def) { object v; return props.TryGetValue (key, out v) && v is T t ? t : def; }
		public void SetColor (string propertyName, Color color) { props[propertyName] = color; }
		public Color GetColor (string propertyName) { return Get (propertyName, Color.white); }
		public void SetTexture (string propertyName, Texture texture) { props[propertyName] = texture; }
		public Texture GetTexture (string propertyName) { return Get<Texture> (propertyName, null); }
		public void SetTextureOffset (string propertyName, Vector2 offset) { props[propertyName + "_ST_offset"] = offset; }
		public Vector2 GetTextureOffset (string propertyName) { return Get (propertyName + "_ST_offset", Vector2.zero); }
		public void SetTextureScale (string propertyName, Vector2 scale) { props[propertyName + "_ST_scale"] = scale; }
		public Vector2 GetTextureScale (string propertyName) { return Get (propertyName + "_ST_scale", Vector2.one); }
		public void SetFloat (string propertyName, float value) { props[propertyName] = value; }
		public float GetFloat (string propertyName) { return Get (propertyName, 0f); }
		public void SetInt (string propertyName, int value) { props[propertyName] = (float)value; }
		public int GetInt (string propertyName) { return (int)Get (propertyName, 0f); }
		public void SetVector (string propertyName, Vector4 vector) { props[propertyName] = vector; }
		public Vector4 GetVector (string propertyName) { return Get (propertyName, Vector4.zero); }
		public void SetMatrix (string propertyName, Matrix4x4 matrix) { props[propertyName] = matrix; }
		public void CopyPropertiesFromMaterial (Material mat) { foreach (KeyValuePair<string, object> kv in mat.props) props[kv.Key] = kv.Value; }
		public bool SetPass (int pass) { return true; }
		internal Material CloneInstance ()
		{
			Material m = new Material (this);
			m.m_name = m_name + " (Instance)";
			m.renderQueue = renderQueue;
			return m;
		}
	}

	public class Renderer : Component
	{
		bool m_enabled = true;
		Material[] m_sharedMaterials = new Material[0];
		bool m_instanced;
		Bounds m_localBounds = new Bounds (Vector3.zero, Vector3.one);

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		public bool isVisible { get { return m_enabled && gameObject.activeInHierarchy; } }
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
		public int lightmapIndex { get; set; } = -1;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public Material sharedMaterial {
			get { return m_sharedMaterials.Length > 0 ? m_sharedMaterials[0] : null; }
			set { if (m_sharedMaterials.Length == 0) m_sharedMaterials = new Material[1]; else m_sharedMaterials = (Material[])m_sharedMaterials.Clone (); m_sharedMaterials[0] = value; m_instanced = false; }
		}
		public Material[] sharedMaterials { get { return (Material[])m_sharedMaterials.Clone (); } set { m_sharedMaterials = value == null ? new Material[0] : (Material[])value.Clone (); m_instanced = false; } }
		// like Unity: the first use makes this renderer's own copies of its materials
		public Material material {
			get {
				Instance ();
				return m_sharedMaterials.Length > 0 ? m_sharedMaterials[0] : null;
			}
			set { sharedMaterial = value; m_instanced = true; }
		}
		public Material[] materials {
			get { Instance (); return (Material[])m_sharedMaterials.Clone (); }
			set { sharedMaterials = value; m_instanced = true; }
		}
		void Instance ()
		{
			if (m_instanced) return;
			m_instanced = true;
			if (m_sharedMaterials.Length == 0) m_sharedMaterials = new Material[] { new Material ((Shader)null) { name = "Default-Diffuse" } };
			for (int i = 0; i < m_sharedMaterials.Length; i++)
				if (m_sharedMaterials[i] != null) m_sharedMaterials[i] = m_sharedMaterials[i].CloneInstance ();
		}
		internal override void OnCloned (Component original) { m_instanced = false; }

		// the mesh's bounds in local space (a unit cube unless a builder sets it); bounds is its world box
		public Bounds localBounds { get { return m_localBounds; } set { m_localBounds = value; } }
		public Bounds bounds {
			get {
				MeshFilter mf = GetComponent<MeshFilter> ();
				Bounds lb = mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : m_localBounds;
				Transform t = transform;
				Vector3 h = lb.extents;
				Bounds b = new Bounds (t.TransformPoint (lb.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate (t.TransformPoint (lb.center + new Vector3 ((i & 1) != 0 ? h.x : -h.x, (i & 2) != 0 ? h.y : -h.y, (i & 4) != 0 ? h.z : -h.z)));
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
	public class LineRenderer : Renderer
	{
		public bool useWorldSpace { get; set; } = true;
		public void SetVertexCount (int count) { }
		public void SetPosition (int index, Vector3 position) { }
		public void SetWidth (float start, float end) { }
		public void SetColors (Color start, Color end) { }
	}
	public class TrailRenderer : Renderer { public float time { get; set; } = 5f; public float startWidth { get; set; } = 1f; public float endWidth { get; set; } }

	public class Mesh : Object
	{
		public Mesh () { }
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public int[] triangles { get; set; } = new int[0];
		public Bounds bounds { get; set; } = new Bounds (Vector3.zero, Vector3.one);
		public int vertexCount { get { return vertices.Length; } }
		public void Clear () { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
		public void RecalculateBounds ()
		{
			if (vertices.Length == 0) { bounds = new Bounds (); return; }
			Bounds b = new Bounds (vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate (v);
			bounds = b;
		}
		public void RecalculateNormals () { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		public Mesh mesh { get { if (sharedMesh == null) sharedMesh = new Mesh (); return sharedMesh; } set { sharedMesh = value; } }
	}

	public enum LightType { Spot, Directional, Point, Area }
	public enum LightShadows { None, Hard, Soft }
	public class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
		public LightShadows shadows { get; set; }
		public int cullingMask { get; set; } = -1;
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip> ();
		string playing;
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool isPlaying { get { return playing != null; } }
		public bool IsPlaying (string name) { return playing == name; }
		public bool Play () { playing = clip != null ? clip.name : ""; return true; }
		public bool Play (string animation) { playing = animation; return true; }
		public bool Play (string animation, PlayMode mode) { return Play (animation); }
		public void CrossFade (string animation) { Play (animation); }
		public void CrossFade (string animation, float fadeLength) { Play (animation); }
		public void Stop () { playing = null; }
		public void Stop (string name) { if (playing == name) playing = null; }
		public void AddClip (AnimationClip c, string newName) { clips[newName] = c; }
		public AnimationClip GetClip (string name) { AnimationClip c; return clips.TryGetValue (name, out c) ? c : null; }
		public int GetClipCount () { return clips.Count; }
		public void Sample () { }
	}
}
