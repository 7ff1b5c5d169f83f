// Stand-in for Unity's colliders: Collider, BoxCollider (an oriented box through the transform) and
// TerrainCollider (the terrain's heightmap).
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal bool m_enabled = true;
		internal bool m_isTrigger;
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		public bool isTrigger { get { return m_isTrigger; } set { m_isTrigger = value; } }
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.m_parent) {
					Rigidbody rb = t.m_gameObject.GetComponent<Rigidbody> ();
					if (rb != null) return rb;
				}
				return null;
			}
		}
		public virtual Bounds bounds { get { return new Bounds (transform.position, Vector3.zero); } }
		public bool Raycast (Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit ();
			if (!IsLive || !m_enabled) return false;
			return RaycastInternal (ray, distance, out hitInfo);
		}
		internal virtual bool RaycastInternal (Ray ray, float distance, out RaycastHit hit) { hit = new RaycastHit (); return false; }

		// ray against a box given in this transform's local space
		internal bool RaycastLocalBox (Ray ray, float distance, Vector3 center, Vector3 size, out RaycastHit hit)
		{
			hit = new RaycastHit ();
			Transform t = transform;
			Vector3 lo = t.InverseTransformPoint (ray.origin);
			Vector3 ld = t.InverseTransformPoint (ray.origin + ray.direction) - lo;
			float tmin, tmax; int axis;
			if (!Physics.SlabTest (lo - center, ld, size * 0.5f, out tmin, out tmax, out axis)) return false;
			if (tmin < 0f || tmin > distance) return false; // starts inside (or behind): no hit
			hit.m_Collider = this;
			hit.distance = tmin;
			hit.point = ray.origin + ray.direction * tmin;
			Vector3 lp = lo + ld * tmin - center;
			int u = axis == 0 ? 2 : 0, v = axis == 1 ? 2 : 1;
			// A box hit gets a texture coordinate from 0 to 1 across the struck face; Unity fills
			// textureCoord only for mesh colliders and gives Vector2.zero for a box.
			hit.textureCoord = new Vector2 (size[u] != 0 ? lp[u] / size[u] + 0.5f : 0, size[v] != 0 ? lp[v] / size[v] + 0.5f : 0);
			return true;
		}

		internal Bounds LocalBoxBounds (Vector3 center, Vector3 size)
		{
			Transform t = transform;
			Vector3 h = size * 0.5f;
			Bounds b = new Bounds (t.TransformPoint (center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate (t.TransformPoint (center + new Vector3 ((i & 1) != 0 ? h.x : -h.x, (i & 2) != 0 ? h.y : -h.y, (i & 4) != 0 ? h.z : -h.z)));
			return b;
		}
	}

	public class BoxCollider : Collider
	{
		Vector3 m_center = Vector3.zero;
		Vector3 m_size = Vector3.one;
		public Vector3 center { get { return m_center; } set { m_center = value; } }
		public Vector3 size { get { return m_size; } set { m_size = value; } }
		public override Bounds bounds { get { return LocalBoxBounds (m_center, m_size); } }
		internal override bool RaycastInternal (Ray ray, float distance, out RaycastHit hit) { return RaycastLocalBox (ray, distance, m_center, m_size, out hit); }
	}

	public class TerrainCollider : Collider
	{
		public TerrainData terrainData { get; set; }

		public override Bounds bounds {
			get {
				if (terrainData == null) return new Bounds (transform.position, Vector3.zero);
				Vector3 s = terrainData.size;
				return new Bounds (transform.position + s * 0.5f, s);
			}
		}

		internal override bool RaycastInternal (Ray ray, float distance, out RaycastHit hit)
		{
			hit = new RaycastHit ();
			TerrainData td = terrainData;
			if (td == null) return false;
			Vector3 size = td.size;
			Vector3 o = ray.origin - transform.position;
			Vector3 d = ray.direction;
			// clip the ray to the terrain's box (a little above and below)
			float tmin, tmax; int axis;
			Vector3 half = new Vector3 (size.x, size.y + 2f, size.z) * 0.5f;
			if (!Physics.SlabTest (o - new Vector3 (size.x, size.y, size.z) * 0.5f, d, half, out tmin, out tmax, out axis)) return false;
			float t0 = Math.Max (0f, tmin), t1 = Math.Min (distance, tmax);
			if (t0 > t1) return false;
			Vector3 hs = td.heightmapScale;
			float step = Math.Max (0.05f, Math.Min (hs.x, hs.z) * 0.5f);
			float prevT = t0;
			float prevF = F (td, o + d * t0);
			if (prevF < 0f) return false; // starts under the ground
			for (float t = t0 + step; ; t += step) {
				bool last = t >= t1;
				if (last) t = t1;
				float f = F (td, o + d * t);
				if (f <= 0f) {
					float a = prevT, b = t;
					for (int i = 0; i < 30; i++) {
						float m = (a + b) * 0.5f;
						if (F (td, o + d * m) > 0f) a = m; else b = m;
					}
					float th = b;
					Vector3 lp = o + d * th;
					hit.m_Collider = this;
					hit.distance = th;
					hit.point = ray.origin + d * th;
					// A terrain hit likewise gets its local x and z as fractions of the terrain
					// size, where Unity gives Vector2.zero.
					hit.textureCoord = new Vector2 (size.x != 0 ? lp.x / size.x : 0, size.z != 0 ? lp.z / size.z : 0);
					return true;
				}
				prevT = t; prevF = f;
				if (last) break;
			}
			return false;
		}

		static float F (TerrainData td, Vector3 lp)
		{
			Vector3 s = td.size;
			float u = s.x != 0 ? lp.x / s.x : 0, v = s.z != 0 ? lp.z / s.z : 0;
			return lp.y - td.GetInterpolatedHeight (u, v);
		}
	}
}
