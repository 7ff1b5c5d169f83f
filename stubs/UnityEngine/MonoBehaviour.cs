// Stand-in for UnityEngine.MonoBehaviour: the base of the game's scripts (coroutines, Invoke, print).
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started, m_onEnabled;

		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine, null); }
		public Coroutine StartCoroutine (string methodName) { return StartCoroutine (methodName, null, false); }
		public Coroutine StartCoroutine (string methodName, object value) { return StartCoroutine (methodName, value, true); }
		public Coroutine StartCoroutine_Auto (IEnumerator routine) { return StartCoroutine (routine); }
		Coroutine StartCoroutine (string methodName, object value, bool hasValue)
		{
			object r = null;
			bool found = Engine.CallMethod (this, methodName, value, hasValue, out r, false);
			if (!found) { Debug.LogError ("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			IEnumerator e = r as IEnumerator;
			if (e == null) return null;
			return Engine.StartCoroutine (this, e, methodName);
		}
		public void StopCoroutine (string methodName) { Engine.StopCoroutines (this, c => c.methodName == methodName); }
		public void StopCoroutine (IEnumerator routine) { Engine.StopCoroutines (this, c => c.routine == routine); }
		public void StopCoroutine (Coroutine routine) { Engine.StopCoroutines (this, c => c == routine); }
		public void StopAllCoroutines () { Engine.StopCoroutines (this, c => true); }

		public void Invoke (string methodName, float time) { Engine.AddInvoke (this, methodName, time, -1f); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { Engine.AddInvoke (this, methodName, time, repeatRate); }
		public void CancelInvoke () { Engine.CancelInvoke (this, null); }
		public void CancelInvoke (string methodName) { Engine.CancelInvoke (this, methodName); }
		public bool IsInvoking () { return Engine.IsInvoking (this, null); }
		public bool IsInvoking (string methodName) { return Engine.IsInvoking (this, methodName); }

		public static void print (object message) { Debug.Log (message); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		// what the routine waits for: 0 next frame, 1 game time, 2 fixed step, 3 end of frame, 4 another coroutine
		internal int kind;
		internal int yieldFrame;
		internal double resumeAt;
		internal Coroutine waitFor;
		internal Coroutine () { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds (float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
