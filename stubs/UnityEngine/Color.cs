// Stand-in for Unity's Color value type.
using System.Globalization;

namespace UnityEngine
{
	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red { get { return new Color (1, 0, 0, 1); } }
		public static Color green { get { return new Color (0, 1, 0, 1); } }
		public static Color white { get { return new Color (1, 1, 1, 1); } }
		public static Color black { get { return new Color (0, 0, 0, 1); } }
		public static Color yellow { get { return new Color (1, 0.921568632f, 0.0156862754f, 1); } }
		public static Color gray { get { return new Color (0.5f, 0.5f, 0.5f, 1); } }
		public static Color grey { get { return new Color (0.5f, 0.5f, 0.5f, 1); } }
		public static Color operator * (Color x, float f) { return new Color (x.r * f, x.g * f, x.b * f, x.a * f); }
		public static bool operator == (Color x, Color y) { return (Vector4)x == (Vector4)y; }
		public static bool operator != (Color x, Color y) { return !(x == y); }
		public static implicit operator Vector4 (Color c) { return new Vector4 (c.r, c.g, c.b, c.a); }
		public static implicit operator Color (Vector4 v) { return new Color (v.x, v.y, v.z, v.w); }
		public override bool Equals (object o) { return o is Color c && r.Equals (c.r) && g.Equals (c.g) && b.Equals (c.b) && a.Equals (c.a); }
		public override int GetHashCode () { return ((Vector4)this).GetHashCode (); }
		public override string ToString () { return string.Format (CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}
}
