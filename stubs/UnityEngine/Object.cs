// Stand-in for UnityEngine.Object: the base of every engine object, with Unity's "fake null" (a destroyed
// object compares equal to null), Instantiate, Destroy and the FindObjectOfType searches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal string m_name = "";
		internal bool m_destroyed;
		internal bool m_dontDestroyOnLoad;
		readonly int m_instanceId = ++Engine.nextInstanceId;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		internal virtual bool IsLive { get { return !m_destroyed; } }

		static bool IsNull (Object o) { return (object)o == null || !o.IsLive; }
		public static bool operator == (Object x, Object y)
		{
			bool xn = IsNull (x), yn = IsNull (y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals (x, y);
		}
		public static bool operator != (Object x, Object y) { return !(x == y); }
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public override bool Equals (object o)
		{
			if (o == null) return IsNull (this);
			return ReferenceEquals (this, o);
		}
		public override int GetHashCode () { return m_instanceId; }
		public override string ToString () { return name + " (" + GetType ().FullName + ")"; }

		public static Object Instantiate (Object original) { return Engine.Instantiate (original, null, null); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate (original, position, rotation); }
		public static T Instantiate<T> (T original) where T : Object { return (T)Engine.Instantiate (original, null, null); }
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Instantiate (original, position, rotation); }

		public static void Destroy (Object obj) { Destroy (obj, 0f); }
		public static void Destroy (Object obj, float t)
		{
			if (IsNull (obj)) return;
			Engine.ScheduleDestroy (obj, t);
		}

		/// <summary>
		/// For a child object this stub marks the root of its hierarchy instead; Unity applies this
		/// only to root objects and logs a warning for a child.
		/// </summary>
		public static void DontDestroyOnLoad (Object target)
		{
			if (IsNull (target)) return;
			GameObject go = target as GameObject;
			if (go == null && target is Component c) go = c.gameObject;
			if (go != null) go.transform.root.gameObject.m_dontDestroyOnLoad = true;
			else target.m_dontDestroyOnLoad = true;
		}

		public static Object FindObjectOfType (Type type)
		{
			foreach (Object o in Engine.FindAll (type, false)) return o;
			return null;
		}
		public static Object[] FindObjectsOfType (Type type)
		{
			List<Object> list = new List<Object> (Engine.FindAll (type, false));
			Array arr = Array.CreateInstance (typeof (Object).IsAssignableFrom (type) ? type : typeof (Object), list.Count);
			for (int i = 0; i < list.Count; i++) arr.SetValue (list[i], i);
			return (Object[])arr;
		}
	}
}
