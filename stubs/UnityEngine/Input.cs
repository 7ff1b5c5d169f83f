// Stand-in for UnityEngine.Input: keys, mouse and axes fed by the host (Host.PressKey / HoldKey / ReleaseKey /
// SetMouseAxes); no touches on this machine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		// what the host has fed for the coming frame
		static readonly HashSet<KeyCode> pressQueue = new HashSet<KeyCode> ();
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode> ();
		static readonly HashSet<KeyCode> releaseQueue = new HashSet<KeyCode> ();
		static float pendingMouseX, pendingMouseY;
		// this frame's state
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode> ();
		static readonly HashSet<KeyCode> up = new HashSet<KeyCode> ();
		static readonly HashSet<KeyCode> current = new HashSet<KeyCode> ();
		static float mouseX, mouseY;

		internal static void Reset ()
		{
			pressQueue.Clear (); held.Clear (); releaseQueue.Clear (); down.Clear (); up.Clear (); current.Clear ();
			pendingMouseX = pendingMouseY = mouseX = mouseY = 0;
			s_touches = new Touch[0];
		}

		internal static void Press (KeyCode k) { pressQueue.Add (k); }
		internal static void Hold (KeyCode k) { if (held.Add (k)) pressQueue.Add (k); }
		internal static void Release (KeyCode k) { if (held.Remove (k)) releaseQueue.Add (k); }
		internal static void SetMouseAxes (float dx, float dy) { pendingMouseX = dx; pendingMouseY = dy; }

		internal static void BeginFrame ()
		{
			down.Clear (); up.Clear (); current.Clear ();
			foreach (KeyCode k in pressQueue) down.Add (k);
			foreach (KeyCode k in releaseQueue) up.Add (k);
			foreach (KeyCode k in pressQueue) current.Add (k);
			foreach (KeyCode k in held) current.Add (k);
			foreach (KeyCode k in pressQueue) if (!held.Contains (k)) releaseNext.Add (k);
			pressQueue.Clear ();
			releaseQueue.Clear ();
			mouseX = pendingMouseX; mouseY = pendingMouseY;
			pendingMouseX = pendingMouseY = 0;
		}
		static readonly HashSet<KeyCode> releaseNext = new HashSet<KeyCode> ();

		internal static void EndFrame ()
		{
			// a key pressed for one frame goes up on the next
			foreach (KeyCode k in releaseNext) releaseQueue.Add (k);
			releaseNext.Clear ();
			down.Clear (); up.Clear (); current.Clear ();
			foreach (KeyCode k in held) current.Add (k);
			mouseX = mouseY = 0;
		}

		public static bool GetKey (KeyCode key) { return current.Contains (key); }
		public static bool GetKeyDown (KeyCode key) { return down.Contains (key); }
		public static bool GetMouseButton (int button) { return GetKey (KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown (int button) { return GetKeyDown (KeyCode.Mouse0 + button); }

		public static float GetAxisRaw (string axisName)
		{
			switch (axisName) {
			case "Mouse X": return mouseX;
			case "Mouse Y": return mouseY;
			}
			// Only "Mouse X" and "Mouse Y" exist in this stub; any other name throws, including
			// axes such as "Horizontal" that Unity's default input settings define.
			throw new ArgumentException ("Input Axis " + axisName + " is not setup.");
		}
		public static float GetAxis (string axisName) { return GetAxisRaw (axisName); }

		internal static Touch[] s_touches = new Touch[0];
		public static Touch[] touches { get { return (Touch[])s_touches.Clone (); } }
		public static int touchCount { get { return s_touches.Length; } }
	}

	public enum KeyCode
	{
		Tab = 9, Return = 13, Escape = 27, Space = 32,
		Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261,
		Keypad9 = 265, KeypadPeriod = 266, KeypadDivide = 267,
		KeypadEnter = 271,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		A = 97, C = 99, D = 100, M = 109,
		N = 110, R = 114, S = 115, T = 116, W = 119, Y = 121, Z = 122,
		LeftShift = 304, LeftControl = 306,
		LeftAlt = 308,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}
}
