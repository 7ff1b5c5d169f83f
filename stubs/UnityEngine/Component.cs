// Stand-in for UnityEngine.Component and Behaviour: the parts attached to a GameObject.
using System;
using System.Collections.Generic;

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
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public bool CompareTag (string t) { return m_gameObject.CompareTag (t); }

		// called on the clone after Instantiate has copied the fields
		internal virtual void OnCloned (Component original) { }

		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public Camera camera { get { return m_gameObject.camera; } }
		public AudioSource audio { get { return m_gameObject.audio; } }
		public ParticleSystem particleSystem { get { return m_gameObject.particleSystem; } }
		public Animation animation { get { return m_gameObject.animation; } }
		public Light light { get { return m_gameObject.light; } }

		public Component GetComponent (Type type) { return m_gameObject.GetComponent (type); }
		public T GetComponent<T> () { return m_gameObject.GetComponent<T> (); }
		public Component GetComponent (string type) { return m_gameObject.GetComponent (type); }
		public Component[] GetComponents (Type type) { return m_gameObject.GetComponents (type); }
		public T[] GetComponents<T> () { return m_gameObject.GetComponents<T> (); }
		public void GetComponents<T> (List<T> results) { m_gameObject.GetComponents<T> (results); }
		public Component GetComponentInChildren (Type type) { return m_gameObject.GetComponentInChildren (type); }
		public Component GetComponentInChildren (Type type, bool includeInactive) { return m_gameObject.GetComponentInChildren (type, includeInactive); }
		public T GetComponentInChildren<T> () { return m_gameObject.GetComponentInChildren<T> (); }
		public T GetComponentInChildren<T> (bool includeInactive) { return m_gameObject.GetComponentInChildren<T> (includeInactive); }
		public Component[] GetComponentsInChildren (Type type) { return m_gameObject.GetComponentsInChildren (type); }
		public Component[] GetComponentsInChildren (Type type, bool includeInactive) { return m_gameObject.GetComponentsInChildren (type, includeInactive); }
		public T[] GetComponentsInChildren<T> () { return m_gameObject.GetComponentsInChildren<T> (); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) { return m_gameObject.GetComponentsInChildren<T> (includeInactive); }
		public void GetComponentsInChildren<T> (bool includeInactive, List<T> results) { m_gameObject.GetComponentsInChildren<T> (includeInactive, results); }
		public Component GetComponentInParent (Type type) { return m_gameObject.GetComponentInParent (type); }
		public T GetComponentInParent<T> () { return m_gameObject.GetComponentInParent<T> (); }
		public Component[] GetComponentsInParent (Type type) { return m_gameObject.GetComponentsInParent (type); }
		public Component[] GetComponentsInParent (Type type, bool includeInactive) { return m_gameObject.GetComponentsInParent (type, includeInactive); }
		public T[] GetComponentsInParent<T> () { return m_gameObject.GetComponentsInParent<T> (); }
		public T[] GetComponentsInParent<T> (bool includeInactive) { return m_gameObject.GetComponentsInParent<T> (includeInactive); }

		public void SendMessage (string methodName) { m_gameObject.SendMessage (methodName); }
		public void SendMessage (string methodName, object value) { m_gameObject.SendMessage (methodName, value); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage (methodName, value, options); }
		public void SendMessage (string methodName, SendMessageOptions options) { m_gameObject.SendMessage (methodName, options); }
		public void BroadcastMessage (string methodName) { m_gameObject.BroadcastMessage (methodName); }
		public void BroadcastMessage (string methodName, object parameter) { m_gameObject.BroadcastMessage (methodName, parameter); }
		public void BroadcastMessage (string methodName, object parameter, SendMessageOptions options) { m_gameObject.BroadcastMessage (methodName, parameter, options); }
		public void BroadcastMessage (string methodName, SendMessageOptions options) { m_gameObject.BroadcastMessage (methodName, options); }
		public void SendMessageUpwards (string methodName) { m_gameObject.SendMessageUpwards (methodName); }
		public void SendMessageUpwards (string methodName, object value) { m_gameObject.SendMessageUpwards (methodName, value); }
		public void SendMessageUpwards (string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessageUpwards (methodName, value, options); }
		public void SendMessageUpwards (string methodName, SendMessageOptions options) { m_gameObject.SendMessageUpwards (methodName, options); }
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
		public bool isActiveAndEnabled { get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }
	}
}
