// Stand-in for Unity's Rect, Bounds and Ray value types.
using System.Globalization;

namespace UnityEngine
{
	public struct Rect
	{
		float m_x, m_y, m_w, m_h;
		public Rect (float x, float y, float width, float height) { m_x = x; m_y = y; m_w = width; m_h = height; }
		public float x { get { return m_x; } set { m_x = value; } }
		public float y { get { return m_y; } set { m_y = value; } }
		public float width { get { return m_w; } set { m_w = value; } }
		public float height { get { return m_h; } set { m_h = value; } }
		public float xMin { get { return m_x; } set { float xm = xMax; m_x = value; m_w = xm - m_x; } }
		public float yMin { get { return m_y; } set { float ym = yMax; m_y = value; m_h = ym - m_y; } }
		public float xMax { get { return m_x + m_w; } set { m_w = value - m_x; } }
		public float yMax { get { return m_y + m_h; } set { m_h = value - m_y; } }
		public bool Contains (Vector2 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }
		public static bool operator == (Rect a, Rect b) { return a.m_x == b.m_x && a.m_y == b.m_y && a.m_w == b.m_w && a.m_h == b.m_h; }
		public static bool operator != (Rect a, Rect b) { return !(a == b); }
		public override bool Equals (object o) { return o is Rect r && r == this; }
		public override int GetHashCode () { return m_x.GetHashCode () ^ (m_w.GetHashCode () << 2) ^ (m_y.GetHashCode () >> 2) ^ (m_h.GetHashCode () >> 1); }
		public override string ToString () { return string.Format (CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_x, m_y, m_w, m_h); }
	}

	public struct Bounds
	{
		Vector3 m_center, m_extents;
		public Bounds (Vector3 center, Vector3 size) { m_center = center; m_extents = size * 0.5f; }
		public Vector3 center { get { return m_center; } set { m_center = value; } }
		public Vector3 extents { get { return m_extents; } set { m_extents = value; } }
		public Vector3 size { get { return m_extents * 2f; } set { m_extents = value * 0.5f; } }
		public Vector3 min { get { return m_center - m_extents; } set { SetMinMax (value, max); } }
		public Vector3 max { get { return m_center + m_extents; } set { SetMinMax (min, value); } }
		public void SetMinMax (Vector3 min, Vector3 max) { m_extents = (max - min) * 0.5f; m_center = min + m_extents; }
		public void Encapsulate (Vector3 p) { SetMinMax (Vector3.Min (min, p), Vector3.Max (max, p)); }
		public void Encapsulate (Bounds b) { Encapsulate (b.min); Encapsulate (b.max); }
		public bool Intersects (Bounds o)
		{
			return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
		}
		public static bool operator == (Bounds a, Bounds b) { return a.m_center == b.m_center && a.m_extents == b.m_extents; }
		public static bool operator != (Bounds a, Bounds b) { return !(a == b); }
		public override bool Equals (object o) { return o is Bounds b && b == this; }
		public override int GetHashCode () { return m_center.GetHashCode () ^ (m_extents.GetHashCode () << 2); }
		public override string ToString () { return "Center: " + m_center + ", Extents: " + m_extents; }
	}

	public struct Ray
	{
		Vector3 m_origin, m_direction;
		public Ray (Vector3 origin, Vector3 direction) { m_origin = origin; m_direction = direction.normalized; }
		public Vector3 origin { get { return m_origin; } set { m_origin = value; } }
		public Vector3 direction { get { return m_direction; } set { m_direction = value.normalized; } }
		public Vector3 GetPoint (float distance) { return m_origin + m_direction * distance; }
		public override string ToString () { return "Origin: " + m_origin + ", Dir: " + m_direction; }
	}
}
