// Stand-in for UnityEngine.Physics, RaycastHit and Collision: raycasts against the box and terrain
// colliders of active objects (honouring layer masks), and the plain rigidbody step (forces, torque, drag,
// gravity, stopping at the level's walls, resting on the ground with OnCollisionStay). No other collision
// response: rigidbodies pass through each other.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Collider m_Collider;
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Vector2 textureCoord { get; set; }
		public Collider collider { get { return m_Collider; } }
	}

	/// <summary>
	/// Carries no data in this stub, whereas Unity's Collision reports the other collider, the
	/// contact points and the relative velocity.
	/// </summary>
	public class Collision { }

	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static Vector3 gravity { get; set; } = new Vector3 (0, -9.81f, 0);
		public static bool raycastsHitTriggers { get; set; } = true;

		internal static void Reset () { gravity = new Vector3 (0, -9.81f, 0); raycastsHitTriggers = true; }

		public static bool Raycast (Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit h; return Closest (new Ray (origin, direction), distance, layerMask, out h, null);
		}
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast (origin, direction, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Closest (new Ray (origin, direction), distance, layerMask, out hitInfo, null);
		}

		public static RaycastHit[] RaycastAll (Ray ray, float distance) { return RaycastAll (ray.origin, ray.direction, distance, DefaultRaycastLayers); }
		/// <summary>
		/// The hits come back sorted nearest first here; Unity gives RaycastAll results in no set
		/// order.
		/// </summary>
		public static RaycastHit[] RaycastAll (Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			return All (new Ray (origin, direction), distance, layerMask, null).ToArray ();
		}

		public static bool Linecast (Vector3 start, Vector3 end, int layerMask)
		{
			RaycastHit h; return Linecast (start, end, out h, layerMask);
		}
		public static bool Linecast (Vector3 start, Vector3 end, out RaycastHit hitInfo) { return Linecast (start, end, out hitInfo, DefaultRaycastLayers); }
		public static bool Linecast (Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			Vector3 d = end - start;
			hitInfo = new RaycastHit ();
			if (d.sqrMagnitude < 1e-12f) return false;
			return Closest (new Ray (start, d), d.magnitude, layerMask, out hitInfo, null);
		}

		internal static IEnumerable<Collider> ActiveColliders ()
		{
			foreach (Collider col in Engine.colliders.ToArray ())
				if (!col.m_destroyed && col.m_enabled && col.m_gameObject.activeInHierarchy) yield return col;
		}

		internal static List<RaycastHit> All (Ray ray, float distance, int layerMask, HashSet<Collider> ignore)
		{
			List<RaycastHit> r = new List<RaycastHit> ();
			if (float.IsNaN (distance) || ray.direction.sqrMagnitude < 0.5f) return r;
			foreach (Collider c in ActiveColliders ()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.m_isTrigger && !raycastsHitTriggers) continue;
				if (ignore != null && ignore.Contains (c)) continue;
				RaycastHit h;
				if (c.RaycastInternal (ray, distance, out h)) r.Add (h);
			}
			r.Sort ((a, b) => a.distance.CompareTo (b.distance));
			return r;
		}

		internal static bool Closest (Ray ray, float distance, int layerMask, out RaycastHit hit, HashSet<Collider> ignore)
		{
			List<RaycastHit> all = All (ray, distance, layerMask, ignore);
			hit = all.Count > 0 ? all[0] : new RaycastHit ();
			return all.Count > 0;
		}

		// Slab test of a ray (origin o relative to the box centre, direction d) against half extents h.
		internal static bool SlabTest (Vector3 o, Vector3 d, Vector3 h, out float tmin, out float tmax, out int axis)
		{
			tmin = float.NegativeInfinity; tmax = float.PositiveInfinity; axis = 0;
			for (int i = 0; i < 3; i++) {
				float hi = Math.Abs (h[i]);
				if (Math.Abs (d[i]) < 1e-12f) {
					if (o[i] < -hi || o[i] > hi) return false;
					continue;
				}
				float t1 = (-hi - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
				if (t1 > t2) { float tt = t1; t1 = t2; t2 = tt; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			return true;
		}

		// ---------------------------------------------------------------- rigidbodies
		internal static readonly List<KeyValuePair<Collider, Bounds>> stepColliders = new List<KeyValuePair<Collider, Bounds>> ();

		internal static void Step (float dt)
		{
			Rigidbody[] bodies = Engine.bodies.ToArray ();
			if (bodies.Length == 0) return;
			// broad phase for resting: the world box of every active solid collider, once a step
			stepColliders.Clear ();
			foreach (Collider c in ActiveColliders ())
				if (!c.m_isTrigger) stepColliders.Add (new KeyValuePair<Collider, Bounds> (c, c.bounds));
			foreach (Rigidbody rb in bodies)
				if (rb.IsLive && rb.gameObject.activeInHierarchy) rb.Step (dt);
		}
	}
}
