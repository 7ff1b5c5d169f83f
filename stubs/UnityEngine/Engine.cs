// Stand-in for the Unity engine's core (internal): the object registry, the script lifecycle (Awake, OnEnable,
// Start, Update ...), messages, coroutines, Instantiate's deep clone, Destroy and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static int nextInstanceId;
		internal static bool creatingAsset;
		internal static bool building;
		internal static bool inFrame;
		internal static bool loading;

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		// scene colliders and rigidbodies, for the physics
		internal static readonly List<Collider> colliders = new List<Collider> ();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody> ();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		internal static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>> ();

		// scenes and resources
		internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>> ();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object> ();
		internal static readonly Queue<KeyValuePair<int, bool>> pendingLoads = new Queue<KeyValuePair<int, bool>> ();
		internal static string loadedLevelName = "";

		internal const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// ---------------------------------------------------------------- reset
		internal static void Reset ()
		{
			// as when the player quits: every live script is disabled first, so it can let go of static events
			foreach (MonoBehaviour mb in behaviours.ToArray ()) if (mb.IsLive) Deactivate (mb);
			// Unlike a Unity player that quits, no OnDestroy runs here: after the OnDisable calls
			// above, objects and components are only flagged as destroyed.
			foreach (GameObject go in objects.ToArray ()) MarkDestroyed (go);
			objects.Clear ();
			behaviours.Clear ();
			colliders.Clear ();
			bodies.Clear ();
			coroutines.Clear ();
			pendingDestroy.Clear ();
			pendingLoads.Clear ();
			loadedLevelName = "";
			building = false; loading = false; inFrame = false; creatingAsset = false;
		}

		static void MarkDestroyed (GameObject go)
		{
			go.m_destroyed = true;
			foreach (Component c in go.m_components) c.m_destroyed = true;
			foreach (Transform t in go.m_transform.m_children.ToArray ()) MarkDestroyed (t.m_gameObject);
		}

		// ---------------------------------------------------------------- reflection helpers
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]> ();

		internal static MethodInfo[] FindMethods (Type type, string name)
		{
			var key = (type, name);
			MethodInfo[] r;
			if (methodCache.TryGetValue (key, out r)) return r;
			r = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof (MonoBehaviour) && t != typeof (Behaviour) && t != typeof (Component) && t != typeof (Object); t = t.BaseType) {
				MethodInfo[] ms = t.GetMethods (AllInstance | BindingFlags.DeclaredOnly).Where (m => m.Name == name && !m.IsGenericMethodDefinition).ToArray ();
				if (ms.Length > 0) { r = ms; break; }
			}
			methodCache[key] = r;
			return r;
		}

		static MethodInfo FindNoArg (Type type, string name)
		{
			foreach (MethodInfo m in FindMethods (type, name)) if (m.GetParameters ().Length == 0) return m;
			return null;
		}

		static object Invoke (MethodInfo m, object target, object[] args)
		{
			return m.Invoke (target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		// Calls the method of that name (0 or 1 parameter) on the script through Host.SafeCall.
		// Returns false when the script has no such method. A returned IEnumerator runs as a coroutine.
		internal static bool CallMethod (MonoBehaviour mb, string name, object arg, bool hasArg)
		{
			MethodInfo[] ms = FindMethods (mb.GetType (), name);
			if (ms.Length == 0) return false;
			MethodInfo pick = null; object[] args = null;
			if (hasArg) {
				foreach (MethodInfo m in ms) {
					ParameterInfo[] ps = m.GetParameters ();
					if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType || Nullable.GetUnderlyingType (ps[0].ParameterType) != null : ps[0].ParameterType.IsInstanceOfType (arg))) { pick = m; args = new object[] { arg }; break; }
				}
			}
			if (pick == null)
				foreach (MethodInfo m in ms) if (m.GetParameters ().Length == 0) { pick = m; args = null; break; }
			if (pick == null)
				foreach (MethodInfo m in ms) {
					ParameterInfo[] ps = m.GetParameters ();
					if (ps.Length == 1) {
						if (hasArg && arg != null) {
							Debug.LogError ("Failed to call function " + name + " of class " + mb.GetType ().Name + ": the argument " + arg.GetType ().Name + " does not fit " + ps[0].ParameterType.Name);
							return true;
						}
						pick = m; args = new object[] { ps[0].ParameterType.IsValueType ? Activator.CreateInstance (ps[0].ParameterType) : null }; break;
					}
				}
			if (pick == null) return false;
			object r = null;
			Host.SafeCall (() => { r = Invoke (pick, mb, args); });
			if (r is IEnumerator e && mb.IsLive) StartCoroutine (mb, e);
			return true;
		}

		static void CallLifecycle (MonoBehaviour mb, string name)
		{
			MethodInfo m = FindNoArg (mb.GetType (), name);
			if (m == null) return;
			object r = null;
			Host.SafeCall (() => { r = Invoke (m, mb, null); });
			// A lifecycle method that returns an IEnumerator runs here as a coroutine, Awake and
			// OnEnable included; Unity allows this for Start but refuses it for Awake and
			// OnEnable.
			if (r is IEnumerator e && mb.IsLive) StartCoroutine (mb, e);
		}

		// ---------------------------------------------------------------- lifecycle
		internal static Component AddComponent (GameObject go, Type type, bool activate)
		{
			if (go == null || go.m_destroyed) throw new NullReferenceException ("AddComponent on a destroyed GameObject");
			if (!typeof (Component).IsAssignableFrom (type) || type.IsAbstract) {
				Debug.LogError ("AddComponent asking for invalid type " + type.Name);
				return null;
			}
			if (type == typeof (Transform)) return go.m_transform;
			if (activate) // a clone brings its own copies of the required components
			foreach (RequireComponent rc in type.GetCustomAttributes (typeof (RequireComponent), true))
				foreach (Type rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (rt != null && go.GetComponent (rt) == null) AddComponent (go, rt, activate);
			Component c = (Component)Activator.CreateInstance (type, true);
			c.m_gameObject = go;
			go.m_components.Add (c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (!go.m_isAsset) Register (c);
			if (activate && mb != null && !go.m_isAsset && !building && go.activeInHierarchy) Activate (mb);
			return c;
		}

		static void Register (Component c)
		{
			if (c is MonoBehaviour mb) behaviours.Add (mb);
			else if (c is Collider col) colliders.Add (col);
			else if (c is Rigidbody rb) bodies.Add (rb);
		}
		static void Unregister (Component c)
		{
			if (c is MonoBehaviour mb) behaviours.Remove (mb);
			else if (c is Collider col) colliders.Remove (col);
			else if (c is Rigidbody rb) bodies.Remove (rb);
		}

		internal static void Activate (MonoBehaviour mb)
		{
			if (!mb.IsLive || mb.m_gameObject.m_isAsset) return;
			if (!mb.m_awoken) {
				if (!mb.m_gameObject.activeInHierarchy) return;
				mb.m_awoken = true;
				CallLifecycle (mb, "Awake");
			}
			if (mb.IsLive && mb.m_enabled && !mb.m_onEnabled && mb.m_gameObject.activeInHierarchy) {
				mb.m_onEnabled = true;
				CallLifecycle (mb, "OnEnable");
			}
		}

		internal static void Deactivate (MonoBehaviour mb)
		{
			if (mb.m_onEnabled) {
				mb.m_onEnabled = false;
				CallLifecycle (mb, "OnDisable");
			}
		}

		// Awake/OnEnable every scene script of an active object that has not woken yet (creation order).
		internal static void AwakePending ()
		{
			for (int i = 0; i < behaviours.Count; i++) {
				MonoBehaviour mb = behaviours[i];
				if (!mb.m_awoken && mb.IsLive && mb.m_gameObject.activeInHierarchy) Activate (mb);
			}
		}

		internal static void EnabledChanged (Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.IsLive || !mb.m_awoken || mb.m_gameObject.m_isAsset) return;
			if (mb.m_enabled) Activate (mb);
			else Deactivate (mb);
		}

		internal static List<KeyValuePair<GameObject, bool>> SnapshotActive (GameObject root)
		{
			List<KeyValuePair<GameObject, bool>> r = new List<KeyValuePair<GameObject, bool>> ();
			foreach (GameObject go in Subtree (root)) r.Add (new KeyValuePair<GameObject, bool> (go, go.activeInHierarchy));
			return r;
		}

		internal static void ApplyActiveChanges (List<KeyValuePair<GameObject, bool>> before)
		{
			if (building) return;
			foreach (KeyValuePair<GameObject, bool> kv in before) {
				GameObject go = kv.Key;
				if (go.m_destroyed || go.m_isAsset) continue;
				bool now = go.activeInHierarchy;
				if (now == kv.Value) continue;
				foreach (Component c in go.m_components.ToArray ()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || !mb.IsLive) continue;
					if (now) Activate (mb);
					else {
						Deactivate (mb);
						StopCoroutines (mb);
					}
				}
			}
		}

		internal static void ParentChanged (Transform t, List<KeyValuePair<GameObject, bool>> before)
		{
			GameObject go = t.m_gameObject;
			bool asset = t.m_parent != null && t.m_parent.m_gameObject.m_isAsset;
			if (t.m_parent != null && go.m_isAsset != asset) SetAsset (go, asset);
			ApplyActiveChanges (before);
			if (!asset && !building) AwakePending ();
		}

		static void SetAsset (GameObject root, bool asset)
		{
			foreach (GameObject go in Subtree (root)) {
				if (go.m_isAsset == asset) continue;
				go.m_isAsset = asset;
				if (asset) {
					objects.Remove (go);
					foreach (Component c in go.m_components) Unregister (c);
				} else {
					objects.Add (go);
					foreach (Component c in go.m_components) Register (c);
				}
			}
		}

		internal static IEnumerable<GameObject> Subtree (GameObject root)
		{
			List<GameObject> r = new List<GameObject> ();
			Collect (root.m_transform, r);
			return r;
		}
		static void Collect (Transform t, List<GameObject> r)
		{
			r.Add (t.m_gameObject);
			foreach (Transform c in t.m_children) Collect (c, r);
		}

		// ---------------------------------------------------------------- searches
		internal static IEnumerable<GameObject> SceneObjects (bool includeInactive)
		{
			foreach (GameObject go in objects.ToArray ())
				if (!go.m_destroyed && !go.m_isAsset && (includeInactive || go.activeInHierarchy)) yield return go;
		}

		internal static IEnumerable<Object> FindAll (Type type, bool includeInactive)
		{
			if (type == typeof (GameObject)) {
				foreach (GameObject go in SceneObjects (includeInactive)) yield return go;
				yield break;
			}
			foreach (GameObject go in SceneObjects (includeInactive))
				foreach (Component c in go.m_components.ToArray ())
					if (!c.m_destroyed && type.IsInstanceOfType (c)) yield return c;
		}

		internal static IEnumerable<Component> Components (GameObject go, Type type, bool children, bool parents, bool includeInactive)
		{
			List<Component> r = new List<Component> ();
			if (children) {
				foreach (GameObject g in Subtree (go))
					if (includeInactive || g.activeInHierarchy)
						foreach (Component c in g.m_components) if (!c.m_destroyed && type.IsInstanceOfType (c)) r.Add (c);
			} else if (parents) {
				for (Transform t = go.m_transform; t != null; t = t.m_parent)
					if (includeInactive || t.m_gameObject.activeInHierarchy)
						foreach (Component c in t.m_gameObject.m_components) if (!c.m_destroyed && type.IsInstanceOfType (c)) r.Add (c);
			} else {
				foreach (Component c in go.m_components) if (!c.m_destroyed && type.IsInstanceOfType (c)) r.Add (c);
			}
			return r;
		}

		internal static T[] ToArray<T> (IEnumerable<Component> list)
		{
			List<T> r = new List<T> ();
			foreach (Component c in list) r.Add ((T)(object)c);
			return r.ToArray ();
		}

		internal static GameObject FindGameObject (string path)
		{
			if (string.IsNullOrEmpty (path)) return null;
			bool rooted = path.StartsWith ("/");
			string[] parts = path.Trim ('/').Split ('/');
			foreach (GameObject go in SceneObjects (false)) {
				if (go.name != parts[parts.Length - 1]) continue;
				Transform t = go.m_transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0; i--) {
					t = t.m_parent;
					if (t == null || t.m_gameObject.name != parts[i]) { ok = false; break; }
				}
				if (ok && parts.Length > 1 && rooted && t.m_parent != null) ok = false;
				if (ok && parts.Length == 1 && rooted && go.m_transform.m_parent != null) ok = false;
				if (ok) return go;
			}
			return null;
		}

		// ---------------------------------------------------------------- messages
		internal static void SendMessage (GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			if (go == null || go.m_destroyed) return;
			bool found = false;
			if (go.activeInHierarchy && !go.m_isAsset) {
				foreach (Component c in go.m_components.ToArray ()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || !mb.IsLive) continue;
					if (CallMethod (mb, name, arg, hasArg)) found = true;
				}
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + name + " has no receiver!");
		}

		// sends a message to every active scene object, as Unity does for OnLevelWasLoaded and the like
		internal static void SendToAll (string name, object arg, bool hasArg)
		{
			foreach (GameObject go in SceneObjects (false).ToList ())
				if (!go.m_destroyed && go.activeInHierarchy) SendMessage (go, name, arg, hasArg, SendMessageOptions.DontRequireReceiver);
		}

		// ---------------------------------------------------------------- coroutines
		internal static Coroutine StartCoroutine (MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!mb.IsLive || mb.m_gameObject.m_isAsset || !mb.m_gameObject.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = mb, routine = routine };
			coroutines.Add (c);
			Step (c);
			return c;
		}

		internal static void StopCoroutines (MonoBehaviour mb)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == (object)mb && !c.done) c.done = true;
		}

		static void Step (Coroutine c)
		{
			if (c.done) return;
			if (!c.owner.IsLive) { c.done = true; return; }
			bool moved = false;
			try {
				moved = c.routine.MoveNext ();
			} catch (Exception e) {
				Debug.LogException (e);
				moved = false;
			}
			if (!moved) { c.done = true; return; }
			object y = c.routine.Current;
			c.waitFor = null;
			c.yieldFrame = Time.s_frameCount;
			if (y == null) { c.kind = 0; c.yieldFrame = Time.s_frameCount; }
			else if (y is WaitForSeconds w) { c.kind = 1; c.resumeAt = Time.s_time + w.m_Seconds; }
			else if (y is WaitForFixedUpdate) c.kind = 2;
			else if (y is WaitForEndOfFrame) c.kind = 3;
			else if (y is Coroutine co) { c.kind = 4; c.waitFor = co; }
			else if (y is IEnumerator ie) {
				Coroutine child = StartCoroutine (c.owner, ie);
				if (child == null) { c.kind = 0; c.yieldFrame = Time.s_frameCount; } else { c.kind = 4; c.waitFor = child; }
			} else { c.kind = 0; c.yieldFrame = Time.s_frameCount; }
		}

		static bool Ready (Coroutine c, int phase)
		{
			if (c.done) return false;
			switch (c.kind) {
			case 0: return phase == 0 && c.yieldFrame < Time.s_frameCount;
			case 1: return phase == 0 && c.yieldFrame < Time.s_frameCount && Time.s_time >= c.resumeAt - 1e-9;
			case 2: return phase == 2;
			case 3: return phase == 3;
			case 4: return c.waitFor == null || c.waitFor.done;
			}
			return false;
		}

		// phase 0: after Update, 2: after a fixed step, 3: end of frame
		internal static void RunCoroutines (int phase)
		{
			bool progress = true;
			int guard = 0;
			while (progress && guard++ < 100) {
				progress = false;
				foreach (Coroutine c in coroutines.ToArray ()) {
					if (!c.done && !c.owner.IsLive) { c.done = true; continue; }
					if (Ready (c, phase)) { Step (c); progress = true; }
				}
				if (phase != 0) { phase = -1; }
			}
			coroutines.RemoveAll (c => c.done);
		}

		// ---------------------------------------------------------------- destroy
		internal static void ScheduleDestroy (Object obj, float t)
		{
			if (obj is GameObject go && go.m_isAsset || obj is Component c0 && c0.m_gameObject != null && c0.m_gameObject.m_isAsset) {
				Debug.LogError ("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			foreach (var kv in pendingDestroy) if (ReferenceEquals (kv.Key, obj) && t <= 0) return;
			pendingDestroy.Add (new KeyValuePair<Object, double> (obj, Time.s_time + Math.Max (0, t)));
		}

		internal static void ProcessDestroys ()
		{
			int guard = 0;
			while (guard++ < 20) {
				var due = pendingDestroy.Where (kv => kv.Value <= Time.s_time + 1e-9).ToList ();
				if (due.Count == 0) break;
				pendingDestroy.RemoveAll (kv => kv.Value <= Time.s_time + 1e-9);
				foreach (var kv in due) if (kv.Key.IsLive) DestroyNow (kv.Key);
			}
		}

		internal static void DestroyNow (Object obj)
		{
			if (!obj.IsLive) return;
			if (obj is GameObject go) DestroyGameObject (go);
			else if (obj is Transform tr) Debug.LogError ("Can't destroy Transform component of '" + tr.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			else if (obj is Component c) {
				if (c is MonoBehaviour mb) {
					Deactivate (mb);
					if (mb.m_awoken) CallLifecycle (mb, "OnDestroy");
					StopCoroutines (mb);
				}
				Unregister (c);
				c.m_destroyed = true;
				c.m_gameObject.m_components.Remove (c);
			} else obj.m_destroyed = true;
		}

		static void DestroyGameObject (GameObject root)
		{
			List<GameObject> all = Subtree (root).ToList ();
			foreach (GameObject go in all)
				foreach (Component c in go.m_components.ToArray ())
					if (c is MonoBehaviour mb && !mb.m_destroyed) Deactivate (mb);
			foreach (GameObject go in all)
				foreach (Component c in go.m_components.ToArray ())
					if (c is MonoBehaviour mb && !mb.m_destroyed && mb.m_awoken) { mb.m_awoken = false; CallLifecycle (mb, "OnDestroy"); }
			if (root.m_destroyed) return;
			Transform p = root.m_transform.m_parent;
			if (p != null) p.m_children.Remove (root.m_transform);
			root.m_transform.m_parent = null;
			foreach (GameObject go in all) {
				go.m_destroyed = true;
				foreach (Component c in go.m_components) {
					c.m_destroyed = true;
					Unregister (c);
					if (c is MonoBehaviour mb) StopCoroutines (mb);
				}
				objects.Remove (go);
			}
		}

		// ---------------------------------------------------------------- instantiate
		internal static Object Instantiate (Object original, Vector3? pos, Quaternion? rot)
		{
			if ((object)original == null || !original.IsLive)
				throw new ArgumentException ("The thing you want to instantiate is null.");
			GameObject srcRoot = original as GameObject;
			if (srcRoot == null && original is Component comp) srcRoot = comp.m_gameObject;
			if (srcRoot == null) {
				Object copy = original is Material mat ? new Material (mat) : (Object)CloneObjectShallow (original);
				copy.m_name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object> (ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>> ();
			bool wasCreating = creatingAsset;
			creatingAsset = false;
			GameObject clone;
			try {
				clone = CloneTree (srcRoot, null, map, pairs);
			} finally { creatingAsset = wasCreating; }
			Transform ct = clone.m_transform;
			ct.m_localPosition = pos ?? srcRoot.m_transform.position;
			ct.m_localRotation = rot ?? srcRoot.m_transform.rotation;
			ct.m_localScale = srcRoot.m_transform.m_localScale;
			clone.m_name = srcRoot.name + "(Clone)";
			foreach (var kv in pairs) {
				CopyFields (kv.Key, kv.Value, map);
				if (kv.Key is Behaviour b) ((Behaviour)kv.Value).m_enabled = b.m_enabled;
				kv.Value.OnCloned (kv.Key);
			}
			if (!building)
				foreach (GameObject go in Subtree (clone))
					foreach (Component c in go.m_components.ToArray ())
						if (c is MonoBehaviour mb && go.activeInHierarchy) Activate (mb);
			if (original is GameObject) return clone;
			return (Object)map[original];
		}

		static GameObject CloneTree (GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject (src.name);
			go.m_activeSelf = src.m_activeSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			go.isStatic = src.isStatic;
			map[src] = go;
			map[src.m_transform] = go.m_transform;
			Transform t = go.m_transform;
			t.m_localPosition = src.m_transform.m_localPosition;
			t.m_localRotation = src.m_transform.m_localRotation;
			t.m_localScale = src.m_transform.m_localScale;
			if (parent != null) { t.m_parent = parent; parent.m_children.Add (t); }
			foreach (Component c in src.m_components) {
				if (c is Transform || c.m_destroyed) continue;
				Component nc = AddComponent (go, c.GetType (), false);
				map[c] = nc;
				pairs.Add (new KeyValuePair<Component, Component> (c, nc));
			}
			foreach (Transform ch in src.m_transform.m_children.ToArray ())
				if (!ch.m_destroyed) CloneTree (ch.m_gameObject, t, map, pairs);
			return go;
		}

		static bool IsEngineBase (Type t)
		{
			return t == typeof (Object) || t == typeof (Component) || t == typeof (Behaviour) || t == typeof (MonoBehaviour) || t == typeof (Transform) || t == typeof (object);
		}

		static readonly object Skip = new object ();

		static void CopyFields (object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType (); t != null && !IsEngineBase (t); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields (AllInstance | BindingFlags.DeclaredOnly)) {
					if (f.IsLiteral || f.IsStatic) continue;
					// Every instance field of the script's own classes is copied, private and
					// NonSerialized ones too; Unity's Instantiate copies only the fields it
					// serializes, and the others keep their initializer values.
					object v = Remap (f.GetValue (src), map, 0);
					if (v == Skip) continue;
					try { f.SetValue (dst, v); } catch (Exception) { }
				}
			}
		}

		static object Remap (object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object uo) {
				object m;
				return map.TryGetValue (uo, out m) ? m : v;
			}
			Type t = v.GetType ();
			if (t.IsValueType || v is string) return v;
			if (v is Delegate) return Skip;
			if (depth > 8) return Skip;
			if (v is Array arr) {
				Array na = Array.CreateInstance (t.GetElementType (), arr.Length);
				// A multidimensional array is copied element for element without remapping its
				// references; Unity does not serialize such arrays, so its clone keeps the field's
				// initial value.
				if (arr.Rank != 1) { Array.Copy (arr, na, arr.Length); return na; }
				for (int i = 0; i < arr.Length; i++) {
					object e = Remap (arr.GetValue (i), map, depth + 1);
					na.SetValue (e == Skip ? null : e, i);
				}
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition () == typeof (List<>)) {
				IList nl = (IList)Activator.CreateInstance (t);
				foreach (object e in (IList)v) { object r = Remap (e, map, depth + 1); nl.Add (r == Skip ? null : r); }
				return nl;
			}
			#pragma warning disable SYSLIB0050
			if ((t.Attributes & TypeAttributes.Serializable) != 0 && !IsSystemType (t)) {
#pragma warning restore SYSLIB0050
				object m;
				// An object reached twice stays shared in the copy through map; Unity's serializer
				// stores such plain objects inline, so each reference gets its own copy.
				if (map.TryGetValue (v, out m)) return m;
				object copy = RuntimeHelpers.GetUninitializedObject (t);
				map[v] = copy;
				for (Type bt = t; bt != null && bt != typeof (object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields (AllInstance | BindingFlags.DeclaredOnly)) {
						if (f.IsLiteral || f.IsStatic) continue;
						object fv = Remap (f.GetValue (v), map, depth + 1);
						f.SetValue (copy, fv == Skip ? null : fv);
					}
				return copy;
			}
			return Skip;
		}

		static bool IsSystemType (Type t)
		{
			string ns = t.Namespace ?? "";
			return t.Assembly == typeof (object).Assembly || ns.StartsWith ("System");
		}

		static readonly MethodInfo memberwiseClone = typeof (object).GetMethod ("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static object CloneObjectShallow (object o) { return memberwiseClone.Invoke (o, null); }

		// ---------------------------------------------------------------- frame loop
		internal static void RunStart (MonoBehaviour mb)
		{
			if (mb.m_started) return;
			mb.m_started = true;
			CallLifecycle (mb, "Start");
		}

		static bool Runnable (MonoBehaviour mb)
		{
			return mb.IsLive && mb.m_awoken && mb.m_enabled && !mb.m_gameObject.m_isAsset && mb.m_gameObject.activeInHierarchy;
		}

		internal static void RunStarts ()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray ())
				if (!mb.m_started && Runnable (mb)) RunStart (mb);
		}

		internal static void CallAll (string name, bool startFirst)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray ()) {
				if (!Runnable (mb)) continue;
				if (!mb.m_started) { if (!startFirst) continue; RunStart (mb); if (!Runnable (mb)) continue; }
				MethodInfo m = FindNoArg (mb.GetType (), name);
				if (m == null) continue;
				Host.SafeCall (() => Invoke (m, mb, null));
			}
		}

		internal static void Frame ()
		{
			if (inFrame) return;
			inFrame = true;
			try {
				Time.s_frameCount++;
				float dt = Host.FrameTime;
				Time.s_time += dt;
				Time.s_deltaTime = dt;
				Input.BeginFrame ();
				RunStarts ();
				while (Time.s_fixedTime + Time.s_fixedDeltaTime <= Time.s_time + 1e-7) {
					Time.s_fixedTime += Time.s_fixedDeltaTime;
					Time.s_inFixed = true;
					try {
						CallAll ("FixedUpdate", true);
						Physics.Step (Time.s_fixedDeltaTime);
						RunCoroutines (2);
					} finally { Time.s_inFixed = false; }
				}
				Time.s_deltaTime = dt;
				CallAll ("Update", true);
				RunCoroutines (0);
				CallAll ("LateUpdate", false);
				RunCoroutines (3);
				ProcessDestroys ();
			} finally {
				inFrame = false;
			}
			DrainLoads ();
			Input.EndFrame ();
		}

		// ---------------------------------------------------------------- loading
		internal static void RequestLoad (int index, bool additive)
		{
			if (index < 0 || index >= scenes.Count) {
				Debug.LogError ("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			// as in Unity, of the levels asked for in one frame the last is the one loaded
			if (!additive) pendingLoads.Clear ();
			pendingLoads.Enqueue (new KeyValuePair<int, bool> (index, additive));
			if (!inFrame && !loading) DrainLoads ();
		}

		internal static void DrainLoads ()
		{
			if (loading) return;
			while (pendingLoads.Count > 0) {
				KeyValuePair<int, bool> l = pendingLoads.Dequeue ();
				DoLoad (l.Key, l.Value);
			}
		}

		static void DoLoad (int index, bool additive)
		{
			loading = true;
			try {
				if (!additive) {
					for (int pass = 0; pass < 5; pass++) {
						List<GameObject> roots = objects.Where (g => !g.m_destroyed && !g.m_isAsset && g.m_transform.m_parent == null && !g.m_dontDestroyOnLoad).ToList ();
						if (roots.Count == 0) break;
						foreach (GameObject g in roots) DestroyNow (g);
					}
					pendingDestroy.RemoveAll (kv => !kv.Key.IsLive);
					loadedLevelName = scenes[index].Key;
					Time.s_levelLoadTime = Time.s_time;
				}
				building = true;
				try {
					scenes[index].Value ();
				} catch (Exception e) {
					Debug.LogException (e);
				} finally {
					building = false;
				}
				AwakePending ();
				if (!additive) SendToAll ("OnLevelWasLoaded", index, true);
			} finally {
				loading = false;
			}
		}
	}
}
