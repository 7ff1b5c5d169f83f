// Stand-in for UnityEngine.GameObject: components, active state, layer, tag, the Find searches and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component> ();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_isAsset;
		int m_layer;
		string m_tag = "Untagged";

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name)
		{
			m_name = name;
			m_isAsset = Engine.creatingAsset;
			m_transform = new Transform ();
			m_transform.m_gameObject = this;
			m_components.Add (m_transform);
			if (!m_isAsset) Engine.objects.Add (this);
		}
		public GameObject (string name, params Type[] components) : this (name)
		{
			foreach (Type t in components) AddComponent (t);
		}

		public override string name { get { return m_name; } set { m_name = value; } }
		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get { return m_layer; } set { m_layer = value; } }
		public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
		public bool CompareTag (string t) { return m_tag == t; }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy {
			get {
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.m_gameObject.m_activeSelf) return false;
				return true;
			}
		}
		[Obsolete ("use activeSelf/activeInHierarchy/SetActive")]
		public bool active { get { return activeInHierarchy; } set { SetActive (value); } }
		public bool isStatic { get; set; }

		public void SetActive (bool value)
		{
			if (m_activeSelf == value || m_destroyed) return;
			List<KeyValuePair<GameObject, bool>> before = Engine.SnapshotActive (this);
			m_activeSelf = value;
			Engine.ApplyActiveChanges (before);
		}
		[Obsolete ("use SetActive")]
		public void SetActiveRecursively (bool value)
		{
			List<KeyValuePair<GameObject, bool>> before = Engine.SnapshotActive (this);
			foreach (KeyValuePair<GameObject, bool> kv in before) kv.Key.m_activeSelf = value;
			Engine.ApplyActiveChanges (before);
		}

		// components
		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
		public Component AddComponent (Type type) { return Engine.AddComponent (this, type, true); }
		public Component AddComponent (string className)
		{
			Type t = Engine.FindType (className);
			if (t == null) { Debug.LogError ("AddComponent: class '" + className + "' not found"); return null; }
			return AddComponent (t);
		}
		public Component GetComponent (Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType (c)) return c;
			return null;
		}
		public T GetComponent<T> () { return (T)(object)GetComponent (typeof (T)); }
		public Component GetComponent (string type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && (c.GetType ().Name == type || c.GetType ().FullName == type)) return c;
			return null;
		}
		public Component[] GetComponents (Type type) { return Engine.ToArray<Component> (Engine.Components (this, type, false, false, false), type); }
		public T[] GetComponents<T> () { return Engine.ToArray<T> (Engine.Components (this, typeof (T), false, false, false)); }
		public void GetComponents<T> (List<T> results) { results.Clear (); results.AddRange (GetComponents<T> ()); }
		public Component GetComponentInChildren (Type type) { return GetComponentInChildren (type, false); }
		public Component GetComponentInChildren (Type type, bool includeInactive)
		{
			foreach (Component c in Engine.Components (this, type, true, false, includeInactive)) return c;
			return null;
		}
		public T GetComponentInChildren<T> () { return (T)(object)GetComponentInChildren (typeof (T), false); }
		public T GetComponentInChildren<T> (bool includeInactive) { return (T)(object)GetComponentInChildren (typeof (T), includeInactive); }
		public Component[] GetComponentsInChildren (Type type) { return GetComponentsInChildren (type, false); }
		public Component[] GetComponentsInChildren (Type type, bool includeInactive) { return Engine.ToArray<Component> (Engine.Components (this, type, true, false, includeInactive), type); }
		public T[] GetComponentsInChildren<T> () { return GetComponentsInChildren<T> (false); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) { return Engine.ToArray<T> (Engine.Components (this, typeof (T), true, false, includeInactive)); }
		public void GetComponentsInChildren<T> (bool includeInactive, List<T> results) { results.Clear (); results.AddRange (GetComponentsInChildren<T> (includeInactive)); }
		public Component GetComponentInParent (Type type)
		{
			foreach (Component c in Engine.Components (this, type, false, true, false)) return c;
			return null;
		}
		public T GetComponentInParent<T> () { return (T)(object)GetComponentInParent (typeof (T)); }
		public Component[] GetComponentsInParent (Type type) { return GetComponentsInParent (type, false); }
		public Component[] GetComponentsInParent (Type type, bool includeInactive) { return Engine.ToArray<Component> (Engine.Components (this, type, false, true, includeInactive), type); }
		public T[] GetComponentsInParent<T> () { return GetComponentsInParent<T> (false); }
		public T[] GetComponentsInParent<T> (bool includeInactive) { return Engine.ToArray<T> (Engine.Components (this, typeof (T), false, true, includeInactive)); }

		// Unity 4 shortcuts
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Camera camera { get { return GetComponent<Camera> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem> (); } }
		public Animation animation { get { return GetComponent<Animation> (); } }
		public Light light { get { return GetComponent<Light> (); } }

		// messages
		public void SendMessage (string methodName) { Engine.SendMessage (this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, object value) { Engine.SendMessage (this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { Engine.SendMessage (this, methodName, value, true, options); }
		public void SendMessage (string methodName, SendMessageOptions options) { Engine.SendMessage (this, methodName, null, false, options); }
		public void BroadcastMessage (string methodName) { Engine.BroadcastMessage (this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage (string methodName, object parameter) { Engine.BroadcastMessage (this, methodName, parameter, true, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage (string methodName, object parameter, SendMessageOptions options) { Engine.BroadcastMessage (this, methodName, parameter, true, options); }
		public void BroadcastMessage (string methodName, SendMessageOptions options) { Engine.BroadcastMessage (this, methodName, null, false, options); }
		public void SendMessageUpwards (string methodName) { Engine.SendMessageUpwards (this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards (string methodName, object value) { Engine.SendMessageUpwards (this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards (string methodName, object value, SendMessageOptions options) { Engine.SendMessageUpwards (this, methodName, value, true, options); }
		public void SendMessageUpwards (string methodName, SendMessageOptions options) { Engine.SendMessageUpwards (this, methodName, null, false, options); }

		// searches
		public static GameObject Find (string name) { return Engine.FindGameObject (name); }
		public static GameObject FindWithTag (string tag)
		{
			foreach (GameObject go in Engine.SceneObjects (false))
				if (go.m_tag == tag) return go;
			return null;
		}
		public static GameObject FindGameObjectWithTag (string tag) { return FindWithTag (tag); }
		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			List<GameObject> r = new List<GameObject> ();
			foreach (GameObject go in Engine.SceneObjects (false))
				if (go.m_tag == tag) r.Add (go);
			return r.ToArray ();
		}
		public static GameObject CreatePrimitive (PrimitiveType type)
		{
			GameObject go = new GameObject (type.ToString ());
			go.AddComponent<MeshFilter> ();
			go.AddComponent<MeshRenderer> ();
			if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider> ();
			else go.AddComponent<BoxCollider> ();
			return go;
		}
	}

	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
