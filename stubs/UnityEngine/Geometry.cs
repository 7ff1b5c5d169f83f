// Stand-in for Unity's Rect, Bounds, Ray and Matrix4x4 value types.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Rect
	{
		float m_x, m_y, m_w, m_h;
		public Rect (float x, float y, float width, float height) { m_x = x; m_y = y; m_w = width; m_h = height; }
		public Rect (Rect r) { this = r; }
		public static Rect MinMaxRect (float xmin, float ymin, float xmax, float ymax) { return new Rect (xmin, ymin, xmax - xmin, ymax - ymin); }
		public float x { get { return m_x; } set { m_x = value; } }
		public float y { get { return m_y; } set { m_y = value; } }
		public float width { get { return m_w; } set { m_w = value; } }
		public float height { get { return m_h; } set { m_h = value; } }
		public float xMin { get { return m_x; } set { float xm = xMax; m_x = value; m_w = xm - m_x; } }
		public float yMin { get { return m_y; } set { float ym = yMax; m_y = value; m_h = ym - m_y; } }
		public float xMax { get { return m_x + m_w; } set { m_w = value - m_x; } }
		public float yMax { get { return m_y + m_h; } set { m_h = value - m_y; } }
		public Vector2 center { get { return new Vector2 (m_x + m_w / 2f, m_y + m_h / 2f); } set { m_x = value.x - m_w / 2f; m_y = value.y - m_h / 2f; } }
		public Vector2 position { get { return new Vector2 (m_x, m_y); } set { m_x = value.x; m_y = value.y; } }
		public Vector2 size { get { return new Vector2 (m_w, m_h); } set { m_w = value.x; m_h = value.y; } }
		public void Set (float x, float y, float w, float h) { m_x = x; m_y = y; m_w = w; m_h = h; }
		public bool Contains (Vector2 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }
		public bool Contains (Vector3 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }
		public bool Overlaps (Rect o) { return o.xMax > xMin && o.xMin < xMax && o.yMax > yMin && o.yMin < yMax; }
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
		public void Expand (float amount) { m_extents += new Vector3 (amount, amount, amount) * 0.5f; }
		public void Expand (Vector3 amount) { m_extents += amount * 0.5f; }
		public bool Contains (Vector3 p)
		{
			Vector3 a = min, b = max;
			return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
		}
		public bool Intersects (Bounds o)
		{
			return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
		}
		public float SqrDistance (Vector3 p)
		{
			Vector3 c = Vector3.Max (min, Vector3.Min (max, p));
			return (c - p).sqrMagnitude;
		}
		public bool IntersectRay (Ray ray) { float d; return IntersectRay (ray, out d); }
		public bool IntersectRay (Ray ray, out float distance)
		{
			float tmin, tmax; int axis; bool inside;
			bool hit = Physics.SlabTest (ray.origin - m_center, ray.direction, m_extents, out tmin, out tmax, out axis);
			inside = hit && tmin < 0;
			distance = hit ? (inside ? 0 : tmin) : 0;
			return hit && tmax >= 0;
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

	public struct Matrix4x4
	{
		// row-major storage: m[row, col] as mRC fields
		public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;
		public float this[int row, int col] {
			get { return this[row + col * 4]; }
			set { this[row + col * 4] = value; }
		}
		public float this[int i] {
			get {
				switch (i) {
				case 0: return m00; case 1: return m10; case 2: return m20; case 3: return m30;
				case 4: return m01; case 5: return m11; case 6: return m21; case 7: return m31;
				case 8: return m02; case 9: return m12; case 10: return m22; case 11: return m32;
				case 12: return m03; case 13: return m13; case 14: return m23; case 15: return m33;
				default: throw new IndexOutOfRangeException ("Invalid matrix index!");
				}
			}
			set {
				switch (i) {
				case 0: m00 = value; break; case 1: m10 = value; break; case 2: m20 = value; break; case 3: m30 = value; break;
				case 4: m01 = value; break; case 5: m11 = value; break; case 6: m21 = value; break; case 7: m31 = value; break;
				case 8: m02 = value; break; case 9: m12 = value; break; case 10: m22 = value; break; case 11: m32 = value; break;
				case 12: m03 = value; break; case 13: m13 = value; break; case 14: m23 = value; break; case 15: m33 = value; break;
				default: throw new IndexOutOfRangeException ("Invalid matrix index!");
				}
			}
		}
		public static Matrix4x4 zero { get { return new Matrix4x4 (); } }
		public static Matrix4x4 identity { get { Matrix4x4 m = new Matrix4x4 (); m.m00 = m.m11 = m.m22 = m.m33 = 1; return m; } }
		public static Matrix4x4 operator * (Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 r = new Matrix4x4 ();
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++) {
					float s = 0;
					for (int k = 0; k < 4; k++) s += a[i, k] * b[k, j];
					r[i, j] = s;
				}
			return r;
		}
		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 x = q * new Vector3 (s.x, 0, 0), y = q * new Vector3 (0, s.y, 0), z = q * new Vector3 (0, 0, s.z);
			Matrix4x4 m = identity;
			m.m00 = x.x; m.m10 = x.y; m.m20 = x.z;
			m.m01 = y.x; m.m11 = y.y; m.m21 = y.z;
			m.m02 = z.x; m.m12 = z.y; m.m22 = z.z;
			m.m03 = pos.x; m.m13 = pos.y; m.m23 = pos.z;
			return m;
		}
		public static Matrix4x4 Scale (Vector3 s) { Matrix4x4 m = identity; m.m00 = s.x; m.m11 = s.y; m.m22 = s.z; return m; }
		public void SetTRS (Vector3 pos, Quaternion q, Vector3 s) { this = TRS (pos, q, s); }
		public Vector3 MultiplyPoint (Vector3 v)
		{
			float w = m30 * v.x + m31 * v.y + m32 * v.z + m33;
			Vector3 r = MultiplyPoint3x4 (v);
			return w != 0 ? r / w : r;
		}
		public Vector3 MultiplyPoint3x4 (Vector3 v)
		{
			return new Vector3 (m00 * v.x + m01 * v.y + m02 * v.z + m03, m10 * v.x + m11 * v.y + m12 * v.z + m13, m20 * v.x + m21 * v.y + m22 * v.z + m23);
		}
		public Vector3 MultiplyVector (Vector3 v)
		{
			return new Vector3 (m00 * v.x + m01 * v.y + m02 * v.z, m10 * v.x + m11 * v.y + m12 * v.z, m20 * v.x + m21 * v.y + m22 * v.z);
		}
		public Vector4 GetColumn (int i) { return new Vector4 (this[0, i], this[1, i], this[2, i], this[3, i]); }
		public Vector4 GetRow (int i) { return new Vector4 (this[i, 0], this[i, 1], this[i, 2], this[i, 3]); }
		public void SetColumn (int i, Vector4 v) { this[0, i] = v.x; this[1, i] = v.y; this[2, i] = v.z; this[3, i] = v.w; }
		public void SetRow (int i, Vector4 v) { this[i, 0] = v.x; this[i, 1] = v.y; this[i, 2] = v.z; this[i, 3] = v.w; }
		public Matrix4x4 transpose { get { Matrix4x4 r = new Matrix4x4 (); for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) r[i, j] = this[j, i]; return r; } }
		public Matrix4x4 inverse {
			get {
				// Gauss-Jordan elimination
				double[,] a = new double[4, 8];
				for (int i = 0; i < 4; i++) { for (int j = 0; j < 4; j++) a[i, j] = this[i, j]; a[i, i + 4] = 1; }
				for (int c = 0; c < 4; c++) {
					int p = c;
					for (int r = c + 1; r < 4; r++) if (Math.Abs (a[r, c]) > Math.Abs (a[p, c])) p = r;
					if (Math.Abs (a[p, c]) < 1e-12) return zero;
					for (int j = 0; j < 8; j++) { double t = a[c, j]; a[c, j] = a[p, j]; a[p, j] = t; }
					double d = a[c, c];
					for (int j = 0; j < 8; j++) a[c, j] /= d;
					for (int r = 0; r < 4; r++) if (r != c) { double f = a[r, c]; for (int j = 0; j < 8; j++) a[r, j] -= f * a[c, j]; }
				}
				Matrix4x4 m = new Matrix4x4 ();
				for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) m[i, j] = (float)a[i, j + 4];
				return m;
			}
		}
		public static Matrix4x4 Inverse (Matrix4x4 m) { return m.inverse; }
		public override string ToString ()
		{
			return string.Format (CultureInfo.InvariantCulture, "{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n{4:F5}\t{5:F5}\t{6:F5}\t{7:F5}\n{8:F5}\t{9:F5}\t{10:F5}\t{11:F5}\n{12:F5}\t{13:F5}\t{14:F5}\t{15:F5}\n",
				m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33);
		}
	}
}
