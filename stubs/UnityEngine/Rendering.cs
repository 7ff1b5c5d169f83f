// Stand-in for Unity's rendering objects: Renderer, MeshRenderer, Material, Shader, Texture, Texture2D, Mesh and
// MeshFilter. Nothing is drawn; they hold their values (art is blank placeholders).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader> ();
		Shader (string name) { m_name = name; }
		/// <summary>
		/// Any non-empty name yields a shader here, made and cached on first use; Unity returns
		/// null for a shader it cannot find.
		/// </summary>
		public static Shader Find (string name)
		{
			if (string.IsNullOrEmpty (name)) return null;
			Shader s;
			if (!shaders.TryGetValue (name, out s) || !s) shaders[name] = s = new Shader (name);
			return s;
		}
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		/// <summary>
		/// Width and height are ignored here; Unity makes a texture of that size and reports it
		/// through width and height.
		/// </summary>
		public Texture2D (int width, int height) { }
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
		public Shader shader { get { return m_shader; } set { m_shader = value; } }
		public Color color { get { return GetColor ("_Color"); } set { SetColor ("_Color", value); } }
		public Texture mainTexture { get { return GetTexture ("_MainTex"); } set { SetTexture ("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset ("_MainTex"); } set { SetTextureOffset ("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale ("_MainTex"); } set { SetTextureScale ("_MainTex", value); } }
		public int renderQueue { get; set; } = 2000;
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
		public void SetVector (string propertyName, Vector4 vector) { props[propertyName] = vector; }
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
		// like Unity: the first use makes this renderer's own copies of its materials
		public Material material {
			get {
				Instance ();
				return m_sharedMaterials.Length > 0 ? m_sharedMaterials[0] : null;
			}
			set { if (m_sharedMaterials.Length == 0) m_sharedMaterials = new Material[1]; else m_sharedMaterials = (Material[])m_sharedMaterials.Clone (); m_sharedMaterials[0] = value; m_instanced = true; }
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

	public class Mesh : Object
	{
		/// <summary>
		/// A new mesh starts with a unit box here, whereas in Unity a new, empty mesh has zero-size
		/// bounds.
		/// </summary>
		public Bounds bounds { get; set; } = new Bounds (Vector3.zero, Vector3.one);
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}
}
