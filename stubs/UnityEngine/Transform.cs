// Stand-in for UnityEngine.Transform: position, rotation and scale in Unity's left-handed Y-up frame (degrees),
// local values relative to the parent; children are ordered and enumerable.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform> ();
		internal Vector3 m_localPosition = Vector3.zero;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;

		internal Transform () { }

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = Quaternion.Normalize (value); } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

		public Vector3 position {
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint (m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint (value); }
		}
		public Quaternion rotation {
			get { return m_parent == null ? m_localRotation : Quaternion.Normalize (m_parent.rotation * m_localRotation); }
			set { m_localRotation = Quaternion.Normalize (m_parent == null ? value : Quaternion.Inverse (m_parent.rotation) * value); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 lossyScale {
			get {
				Vector3 s = m_localScale;
				// This stub multiplies the local scales of this transform and its ancestors
				// component by component and leaves rotation out, whereas Unity reads lossyScale
				// from the world matrix, so a rotated parent with non-uniform scale gives a
				// different value there.
				for (Transform p = m_parent; p != null; p = p.m_parent) s = Vector3.Scale (s, p.m_localScale);
				return s;
			}
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation (value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation (Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation (Vector3.up, value); } }

		// hierarchy
		public Transform parent { get { return m_parent; } set { SetParent (value, true); } }
		public void SetParent (Transform p, bool worldPositionStays)
		{
			if ((object)p != null && p.m_destroyed) p = null;
			if (p == m_parent) return;
			for (Transform a = p; a != null; a = a.m_parent)
				if (a == this) { Debug.LogError ("Cannot make a transform a child of itself or its children"); return; }
			Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
			List<KeyValuePair<GameObject, bool>> before = Engine.SnapshotActive (m_gameObject);
			if (m_parent != null) m_parent.m_children.Remove (this);
			m_parent = p;
			if (p != null) p.m_children.Add (this);
			if (worldPositionStays) {
				position = wp;
				rotation = wr;
				if (p != null) {
					Vector3 ps = p.lossyScale;
					m_localScale = new Vector3 (ps.x != 0 ? ws.x / ps.x : ws.x, ps.y != 0 ? ws.y / ps.y : ws.y, ps.z != 0 ? ws.z / ps.z : ws.z);
				} else m_localScale = ws;
			}
			Engine.ParentChanged (this, before);
		}
		public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild (int index) { return m_children[index]; }
		public Transform Find (string name)
		{
			Transform t = this;
			foreach (string part in name.Split ('/')) {
				if (part.Length == 0) continue;
				Transform found = null;
				foreach (Transform c in t.m_children) if (c.m_gameObject.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}
		public IEnumerator GetEnumerator () { return m_children.ToArray ().GetEnumerator (); }

		// conversions
		public Vector3 TransformPoint (Vector3 p)
		{
			Vector3 q = m_localPosition + m_localRotation * Vector3.Scale (m_localScale, p);
			return m_parent == null ? q : m_parent.TransformPoint (q);
		}
		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 q = m_parent == null ? p : m_parent.InverseTransformPoint (p);
			q = Quaternion.Inverse (m_localRotation) * (q - m_localPosition);
			return new Vector3 (m_localScale.x != 0 ? q.x / m_localScale.x : 0, m_localScale.y != 0 ? q.y / m_localScale.y : 0, m_localScale.z != 0 ? q.z / m_localScale.z : 0);
		}
		public Vector3 TransformDirection (Vector3 d) { return rotation * d; }

		// movement
		public void Translate (Vector3 t) { Translate (t, Space.Self); }
		public void Translate (Vector3 t, Space relativeTo)
		{
			if (relativeTo == Space.World) position += t;
			else position += TransformDirection (t);
		}

		public void Rotate (Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler (eulerAngles);
			if (relativeTo == Space.Self) localRotation = m_localRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate (float x, float y, float z) { Rotate (new Vector3 (x, y, z), Space.Self); }
		public void Rotate (Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion q = Quaternion.AngleAxis (angle, axis);
			if (relativeTo == Space.Self) localRotation = m_localRotation * q;
			else rotation = q * rotation;
		}
		public void RotateAround (Vector3 axis, float angle) { Rotate (axis, angle, Space.World); }

		public void LookAt (Transform target) { if (target != null) LookAt (target.position, Vector3.up); }
		public void LookAt (Vector3 worldPosition) { LookAt (worldPosition, Vector3.up); }
		public void LookAt (Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude < 1e-12f) return;
			rotation = Quaternion.LookRotation (d, worldUp);
		}
	}
}
