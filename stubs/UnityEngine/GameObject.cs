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

		public GameObject (string name)
		{
			m_name = name;
			m_isAsset = Engine.creatingAsset;
			m_transform = new Transform ();
			m_transform.m_gameObject = this;
			m_components.Add (m_transform);
			if (!m_isAsset) Engine.objects.Add (this);
		}

		public override string name { get { return m_name; } set { m_name = value; } }
		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is stored as the layer in this stub, unlike Unity, which accepts only layers 0
		/// to 31 and logs an error for others.
		/// </summary>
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
		public bool isStatic { get; set; }

		public void SetActive (bool value)
		{
			if (m_activeSelf == value || m_destroyed) return;
			List<KeyValuePair<GameObject, bool>> before = Engine.SnapshotActive (this);
			m_activeSelf = value;
			Engine.ApplyActiveChanges (before);
		}

		// components
		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
		public Component AddComponent (Type type) { return Engine.AddComponent (this, type, true); }
		public Component GetComponent (Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType (c)) return c;
			return null;
		}
		public T GetComponent<T> () { return (T)(object)GetComponent (typeof (T)); }
		public T[] GetComponents<T> () { return Engine.ToArray<T> (Engine.Components (this, typeof (T), false, false, false)); }
		public Component GetComponentInChildren (Type type) { return GetComponentInChildren (type, false); }
		public Component GetComponentInChildren (Type type, bool includeInactive)
		{
			foreach (Component c in Engine.Components (this, type, true, false, includeInactive)) return c;
			return null;
		}
		public T GetComponentInChildren<T> () { return (T)(object)GetComponentInChildren (typeof (T), false); }
		public T[] GetComponentsInChildren<T> () { return GetComponentsInChildren<T> (false); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) { return Engine.ToArray<T> (Engine.Components (this, typeof (T), true, false, includeInactive)); }

		// Unity 4 shortcuts
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Camera camera { get { return GetComponent<Camera> (); } }

		// messages
		public void SendMessage (string methodName) { Engine.SendMessage (this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, object value) { Engine.SendMessage (this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { Engine.SendMessage (this, methodName, value, true, options); }
		public void SendMessage (string methodName, SendMessageOptions options) { Engine.SendMessage (this, methodName, null, false, options); }

		// searches
		public static GameObject Find (string name) { return Engine.FindGameObject (name); }
		/// <summary>
		/// A tag that was never defined just gives an empty array in this stub, unlike Unity, which
		/// throws a UnityException for an undefined tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			List<GameObject> r = new List<GameObject> ();
			foreach (GameObject go in Engine.SceneObjects (false))
				if (go.m_tag == tag) r.Add (go);
			return r.ToArray ();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
