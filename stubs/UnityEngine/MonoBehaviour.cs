// Stand-in for UnityEngine.MonoBehaviour: the base of the game's scripts (coroutines).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started, m_onEnabled;

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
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
