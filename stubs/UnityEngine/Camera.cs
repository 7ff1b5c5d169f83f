// Stand-in for UnityEngine.Camera: perspective (vertical fieldOfView in degrees) and orthographic projection
// for the screen / viewport / world conversions on the 1280 x 720 screen. Nothing is drawn.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float m_fieldOfView = 60f, m_near = 0.3f, m_far = 1000f, m_orthographicSize = 5f, m_depth;
		bool m_orthographic;
		Rect m_rect = new Rect (0, 0, 1, 1);
		float? m_aspect;
		int m_cullingMask = -1;

		public float fieldOfView { get { return m_fieldOfView; } set { m_fieldOfView = value; } }
		public float nearClipPlane { get { return m_near; } set { m_near = value; } }
		public float farClipPlane { get { return m_far; } set { m_far = value; } }
		public float orthographicSize { get { return m_orthographicSize; } set { m_orthographicSize = value; } }
		public bool orthographic { get { return m_orthographic; } set { m_orthographic = value; } }
		public float depth { get { return m_depth; } set { m_depth = value; } }
		public int cullingMask { get { return m_cullingMask; } set { m_cullingMask = value; } }
		public Rect pixelRect {
			get { return new Rect (m_rect.x * Screen.width, m_rect.y * Screen.height, m_rect.width * Screen.width, m_rect.height * Screen.height); }
			set { m_rect = new Rect (value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		/// <summary>
		/// Once set, the aspect stays fixed, because this stub has no ResetAspect; in Unity,
		/// ResetAspect returns it to the ratio of the pixel rect.
		/// </summary>
		public float aspect {
			get { if (m_aspect.HasValue) return m_aspect.Value; Rect r = pixelRect; return r.height > 0 ? r.width / r.height : 1f; }
			set { m_aspect = value; }
		}

		// camera space: x right, y up, z forward (distance in front of the camera)
		Vector3 ToCamera (Vector3 world) { return Quaternion.Inverse (transform.rotation) * (world - transform.position); }
		Vector3 FromCamera (Vector3 cam) { return transform.position + transform.rotation * cam; }

		public Vector3 WorldToViewportPoint (Vector3 position)
		{
			Vector3 c = ToCamera (position);
			float a = aspect;
			if (m_orthographic) {
				return new Vector3 (0.5f + c.x / (2f * m_orthographicSize * a), 0.5f + c.y / (2f * m_orthographicSize), c.z);
			}
			float th = (float)Math.Tan (m_fieldOfView * 0.5f * Mathf.Deg2Rad);
			if (Math.Abs (c.z) < 1e-7f) c.z = 1e-7f;
			return new Vector3 (0.5f + c.x / (2f * c.z * th * a), 0.5f + c.y / (2f * c.z * th), c.z);
		}
		public Vector3 ViewportToWorldPoint (Vector3 v)
		{
			float a = aspect;
			Vector3 c;
			if (m_orthographic) c = new Vector3 ((v.x - 0.5f) * 2f * m_orthographicSize * a, (v.y - 0.5f) * 2f * m_orthographicSize, v.z);
			else {
				float th = (float)Math.Tan (m_fieldOfView * 0.5f * Mathf.Deg2Rad);
				c = new Vector3 ((v.x - 0.5f) * 2f * v.z * th * a, (v.y - 0.5f) * 2f * v.z * th, v.z);
			}
			return FromCamera (c);
		}
		public Vector3 ViewportToScreenPoint (Vector3 v) { Rect r = pixelRect; return new Vector3 (r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 ScreenToViewportPoint (Vector3 s) { Rect r = pixelRect; return new Vector3 (r.width != 0 ? (s.x - r.x) / r.width : 0, r.height != 0 ? (s.y - r.y) / r.height : 0, s.z); }
		public Vector3 WorldToScreenPoint (Vector3 position) { return ViewportToScreenPoint (WorldToViewportPoint (position)); }
		public Vector3 ScreenToWorldPoint (Vector3 position) { return ViewportToWorldPoint (ScreenToViewportPoint (position)); }
		public Ray ViewportPointToRay (Vector3 v)
		{
			if (m_orthographic) {
				Vector3 o = ViewportToWorldPoint (new Vector3 (v.x, v.y, m_near));
				return new Ray (o, transform.forward);
			}
			Vector3 near = ViewportToWorldPoint (new Vector3 (v.x, v.y, m_near));
			return new Ray (near, near - transform.position);
		}
	}
}
