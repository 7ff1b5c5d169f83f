// Stand-in for UnityEngine.Component and Behaviour: the parts attached to a GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		internal override bool IsLive { get { return !m_destroyed && m_gameObject != null && !m_gameObject.m_destroyed; } }
		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject == null ? null : m_gameObject.m_transform; } }
		public override string name {
			get { return m_gameObject == null ? m_name : m_gameObject.name; }
			set { if (m_gameObject != null) m_gameObject.name = value; else m_name = value; }
		}

		// called on the clone after Instantiate has copied the fields
		internal virtual void OnCloned (Component original) { }

		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public Camera camera { get { return m_gameObject.camera; } }

		public T GetComponent<T> () { return m_gameObject.GetComponent<T> (); }
		public T[] GetComponents<T> () { return m_gameObject.GetComponents<T> (); }
		public Component GetComponentInChildren (Type type) { return m_gameObject.GetComponentInChildren (type); }
		public T GetComponentInChildren<T> () { return m_gameObject.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> () { return m_gameObject.GetComponentsInChildren<T> (); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) { return m_gameObject.GetComponentsInChildren<T> (includeInactive); }

		public void SendMessage (string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage (methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled {
			get { return m_enabled; }
			set {
				if (m_enabled == value) return;
				m_enabled = value;
				Engine.EnabledChanged (this);
			}
		}
	}
}
