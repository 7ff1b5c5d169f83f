// Stand-in for UnityEngine.Rigidbody: each fixed step integrates forces, torque, drag and gravity, moves the
// transform, stops it at the level's walls (solid boxes with no rigidbody) and rests the body on the collider or
// terrain below it (OnCollisionStay while it rests), where friction takes its sliding speed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		Vector3 m_velocity, m_angularVelocity;
		float m_mass = 1f;
		Vector3 m_force, m_accel, m_impulse, m_dv;
		Vector3 m_torque, m_angAccel, m_angImpulse, m_dw;
		Vector3? m_centerOfMass, m_inertia;
		bool m_sleeping;
		Collider m_ground;

		public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; m_sleeping = false; } }
		public Vector3 angularVelocity { get { return m_angularVelocity; } set { m_angularVelocity = value; m_sleeping = false; } }
		public float mass { get { return m_mass; } set { m_mass = Math.Max (1e-7f, value); } }
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		/// <summary>
		/// Until it is set, this stub returns the transform's origin; Unity computes the centre of
		/// mass from the attached colliders.
		/// </summary>
		public Vector3 centerOfMass { get { return m_centerOfMass ?? Vector3.zero; } set { m_centerOfMass = value; } }
		public Vector3 worldCenterOfMass { get { return transform.TransformPoint (centerOfMass); } }
		public Vector3 inertiaTensor { get { return m_inertia ?? ComputeInertia (); } set { m_inertia = value; } }

		public void AddForce (Vector3 force) { AddForce (force, ForceMode.Force); }
		public void AddForce (Vector3 force, ForceMode mode)
		{
			m_sleeping = false;
			switch (mode) {
			case ForceMode.Force: m_force += force; break;
			case ForceMode.Acceleration: m_accel += force; break;
			case ForceMode.Impulse: m_impulse += force; break;
			case ForceMode.VelocityChange: m_dv += force; break;
			}
		}
		public void AddTorque (Vector3 torque) { AddTorque (torque, ForceMode.Force); }
		public void AddTorque (Vector3 torque, ForceMode mode)
		{
			m_sleeping = false;
			switch (mode) {
			case ForceMode.Force: m_torque += torque; break;
			case ForceMode.Acceleration: m_angAccel += torque; break;
			case ForceMode.Impulse: m_angImpulse += torque; break;
			case ForceMode.VelocityChange: m_dw += torque; break;
			}
		}
		public void AddExplosionForce (float explosionForce, Vector3 explosionPosition, float explosionRadius) { AddExplosionForce (explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force); }
		public void AddExplosionForce (float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 c = worldCenterOfMass;
			Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
			Vector3 d = c - from;
			float dist = (c - explosionPosition).magnitude;
			if (explosionRadius > 0 && dist > explosionRadius) return;
			float falloff = explosionRadius > 0 ? 1f - dist / explosionRadius : 1f;
			Vector3 dir = d.sqrMagnitude > 1e-12f ? d.normalized : Vector3.up;
			AddForce (dir * explosionForce * falloff, mode);
		}

		List<Collider> OwnColliders ()
		{
			List<Collider> r = new List<Collider> ();
			foreach (Collider c in GetComponentsInChildren<Collider> ())
				if (c.m_enabled && !c.m_isTrigger && c.attachedRigidbody == this) r.Add (c);
			return r;
		}

		/// <summary>
		/// The tensor here is that of a solid box: the BoxCollider's size scaled by the transform,
		/// else the combined bounds of the body's own colliders, else a unit cube. Unity derives it
		/// from each collider's real shape.
		/// </summary>
		Vector3 ComputeInertia ()
		{
			Vector3 s = Vector3.one;
			BoxCollider box = GetComponent<BoxCollider> ();
			if (box != null) s = Vector3.Scale (box.size, transform.lossyScale);
			else {
				List<Collider> cs = OwnColliders ();
				if (cs.Count > 0) {
					Bounds b = cs[0].bounds;
					foreach (Collider c in cs) b.Encapsulate (c.bounds);
					s = b.size;
				}
			}
			s = new Vector3 (Math.Max (Math.Abs (s.x), 0.01f), Math.Max (Math.Abs (s.y), 0.01f), Math.Max (Math.Abs (s.z), 0.01f));
			float k = m_mass / 12f;
			return new Vector3 (k * (s.y * s.y + s.z * s.z), k * (s.x * s.x + s.z * s.z), k * (s.x * s.x + s.y * s.y));
		}

		internal void Step (float dt)
		{
			if (isKinematic) {
				ClearAccumulators ();
				return;
			}
			Transform t = transform;
			// linear
			Vector3 v = m_velocity;
			v += (m_force / m_mass + m_accel) * dt + m_impulse / m_mass + m_dv;
			if (useGravity) v += Physics.gravity * dt;
			v *= 1f / (1f + drag * dt);
			// angular, in the body's frame for the inertia
			Quaternion rot = t.rotation;
			Vector3 inertia = inertiaTensor;
			Vector3 tl = Quaternion.Inverse (rot) * (m_torque * dt + m_angImpulse);
			Vector3 dwl = new Vector3 (tl.x / inertia.x, tl.y / inertia.y, tl.z / inertia.z);
			Vector3 w = m_angularVelocity + rot * dwl + m_angAccel * dt + m_dw;
			w *= 1f / (1f + angularDrag * dt);
			// Unity's default cap on the spin (maxAngularVelocity, 7 rad/s)
			if (w.magnitude > 7f) w = w.normalized * 7f;
			ClearAccumulators ();
			m_velocity = v;
			m_angularVelocity = w;
			if (m_sleeping) return;
			// move
			t.position = t.position + v * dt;
			float wm = w.magnitude;
			if (wm > 1e-9f) {
				Quaternion dq = Quaternion.AngleAxis (wm * dt * Mathf.Rad2Deg, w / wm);
				// rotate about the centre of mass
				Vector3 com = worldCenterOfMass;
				t.rotation = dq * t.rotation;
				t.position += com - worldCenterOfMass;
			}
			Rest (dt);
		}

		void ClearAccumulators ()
		{
			m_force = m_accel = m_impulse = m_dv = Vector3.zero;
			m_torque = m_angAccel = m_angImpulse = m_dw = Vector3.zero;
		}

		// Puts the body on top of whatever is below it and sends OnCollisionStay while it rests there.
		void Rest (float dt)
		{
			List<Collider> own = OwnColliders ();
			Bounds b;
			if (own.Count > 0) {
				b = own[0].bounds;
				foreach (Collider c in own) b.Encapsulate (c.bounds);
			} else b = new Bounds (transform.position, Vector3.zero);
			HashSet<Collider> ignore = new HashSet<Collider> (own);
			foreach (Collider c in GetComponentsInChildren<Collider> (true)) ignore.Add (c);
			const float contactOffset = 0.02f;
			// a level box (solid, with no rigidbody) that rises above the body's bottom is a wall: the body goes
			// back out of it on its shallowest side, and loses the speed that goes into it
			if (own.Count > 0)
				foreach (KeyValuePair<Collider, Bounds> kv in Physics.stepColliders) {
					Bounds w = kv.Value;
					if (!(kv.Key is BoxCollider) || kv.Key.attachedRigidbody != null || !kv.Key.IsLive
						|| !kv.Key.m_enabled || w.max.y <= b.min.y + contactOffset || !w.Intersects (b)) continue;
					int axis = 0;
					float depth = float.MaxValue;
					for (int i = 0; i < 3; i++) {
						float d = Math.Min (b.max[i] - w.min[i], w.max[i] - b.min[i]);
						if (d < depth) { depth = d; axis = i; }
					}
					if (axis == 1) continue; // shallowest up or down: ground (see below) or ceiling, not a wall
					float side = b.center[axis] < w.center[axis] ? -1f : 1f;
					Vector3 push = Vector3.zero;
					push[axis] = side * depth;
					transform.position += push;
					b.center += push;
					if (m_velocity[axis] * side < 0) m_velocity[axis] = 0;
				}
			float reach = b.size.y + 0.05f + Math.Max (0f, -m_velocity.y * dt);
			float top = b.max.y + 0.01f;
			Vector3 ext = b.extents * 0.9f;
			Vector3[] samples = {
				new Vector3 (b.center.x, 0, b.center.z),
				new Vector3 (b.center.x - ext.x, 0, b.center.z - ext.z), new Vector3 (b.center.x + ext.x, 0, b.center.z - ext.z),
				new Vector3 (b.center.x - ext.x, 0, b.center.z + ext.z), new Vector3 (b.center.x + ext.x, 0, b.center.z + ext.z)
			};
			// candidates: solid colliders whose box meets the column under the body (with a margin for this step's moves)
			Bounds column = new Bounds ();
			column.SetMinMax (new Vector3 (b.min.x - 1f, top - reach - 1f, b.min.z - 1f), new Vector3 (b.max.x + 1f, top + 1f, b.max.z + 1f));
			List<Collider> cands = new List<Collider> ();
			foreach (KeyValuePair<Collider, Bounds> kv in Physics.stepColliders)
				if (!ignore.Contains (kv.Key) && kv.Value.Intersects (column) && kv.Key.IsLive && kv.Key.m_enabled) cands.Add (kv.Key);
			bool found = false;
			RaycastHit best = new RaycastHit ();
			if (cands.Count > 0)
				foreach (Vector3 s in samples) {
					Ray ray = new Ray (new Vector3 (s.x, top, s.z), Vector3.down);
					bool any = false; RaycastHit first = new RaycastHit ();
					foreach (Collider c in cands) {
						RaycastHit h;
						if (c.RaycastInternal (ray, reach + 0.01f, out h) && (!any || h.distance < first.distance)) { first = h; any = true; }
					}
					if (!any) continue;
					if (!found || first.point.y > best.point.y) { best = first; found = true; }
				}
			if (found && b.min.y <= best.point.y + contactOffset && m_velocity.y <= 0.5f) {
				float pen = best.point.y - b.min.y;
				if (pen > 0) transform.position += new Vector3 (0, pen, 0);
				if (m_velocity.y < 0) m_velocity = new Vector3 (m_velocity.x, 0, m_velocity.z);
				// friction of Unity's default material (0.6) takes the sliding speed of a resting body
				Vector3 slide = new Vector3 (m_velocity.x, 0, m_velocity.z);
				float loss = 0.6f * Physics.gravity.magnitude * dt;
				m_velocity -= slide.magnitude > loss ? slide.normalized * loss : slide;
				Collision col = new Collision ();
				Collider prev = m_ground;
				m_ground = best.collider;
				if (prev != best.collider) {
					if (prev != null) gameObject.SendMessage ("OnCollisionExit", new Collision (), SendMessageOptions.DontRequireReceiver);
					if (IsLive) gameObject.SendMessage ("OnCollisionEnter", col, SendMessageOptions.DontRequireReceiver);
				}
				// Only this body's own object receives the collision messages here; Unity also
				// sends them to the object that it touches.
				if (IsLive) gameObject.SendMessage ("OnCollisionStay", col, SendMessageOptions.DontRequireReceiver);
			} else if (m_ground != null) {
				m_ground = null;
				gameObject.SendMessage ("OnCollisionExit", new Collision (), SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
