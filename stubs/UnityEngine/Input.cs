// Stand-in for UnityEngine.Input: keys, mouse and axes fed by the host (Host.PressKey / HoldKey / ReleaseKey /
// SetMouseAxes / mousePosition); no touches on this machine.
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
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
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
			mousePosition = Vector3.zero;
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

		public static Vector3 mousePosition { get; set; }
		public static bool GetKey (KeyCode key) { return current.Contains (key); }
		public static bool GetKeyDown (KeyCode key) { return down.Contains (key); }
		public static bool GetKeyUp (KeyCode key) { return up.Contains (key); }
		public static bool GetKey (string name) { return GetKey (KeyFromName (name)); }
		public static bool GetKeyDown (string name) { return GetKeyDown (KeyFromName (name)); }
		public static bool GetKeyUp (string name) { return GetKeyUp (KeyFromName (name)); }
		public static bool GetMouseButton (int button) { return GetKey (KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown (int button) { return GetKeyDown (KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp (int button) { return GetKeyUp (KeyCode.Mouse0 + button); }
		public static bool anyKey { get { return current.Count > 0; } }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static string inputString { get { return ""; } }

		public static float GetAxisRaw (string axisName)
		{
			switch (axisName) {
			case "Mouse X": return mouseX;
			case "Mouse Y": return mouseY;
			case "Mouse ScrollWheel": return 0f;
			case "Horizontal": return (GetKey (KeyCode.D) || GetKey (KeyCode.RightArrow) ? 1f : 0f) - (GetKey (KeyCode.A) || GetKey (KeyCode.LeftArrow) ? 1f : 0f);
			case "Vertical": return (GetKey (KeyCode.W) || GetKey (KeyCode.UpArrow) ? 1f : 0f) - (GetKey (KeyCode.S) || GetKey (KeyCode.DownArrow) ? 1f : 0f);
			case "Fire1": return GetKey (KeyCode.Mouse0) || GetKey (KeyCode.LeftControl) ? 1f : 0f;
			case "Fire2": return GetKey (KeyCode.Mouse1) || GetKey (KeyCode.LeftAlt) ? 1f : 0f;
			case "Fire3": return GetKey (KeyCode.Mouse2) || GetKey (KeyCode.LeftShift) ? 1f : 0f;
			case "Jump": return GetKey (KeyCode.Space) ? 1f : 0f;
			case "Submit": return GetKey (KeyCode.Return) ? 1f : 0f;
			case "Cancel": return GetKey (KeyCode.Escape) ? 1f : 0f;
			}
			throw new ArgumentException ("Input Axis " + axisName + " is not setup.");
		}
		public static float GetAxis (string axisName) { return GetAxisRaw (axisName); }
		static KeyCode? ButtonKey (string buttonName)
		{
			switch (buttonName) {
			case "Fire1": return KeyCode.Mouse0;
			case "Fire2": return KeyCode.Mouse1;
			case "Fire3": return KeyCode.Mouse2;
			case "Jump": return KeyCode.Space;
			case "Submit": return KeyCode.Return;
			case "Cancel": return KeyCode.Escape;
			}
			return null;
		}
		public static bool GetButton (string buttonName) { KeyCode? k = ButtonKey (buttonName); return k.HasValue ? GetKey (k.Value) : GetAxisRaw (buttonName) != 0; }
		public static bool GetButtonDown (string buttonName) { KeyCode? k = ButtonKey (buttonName); return k.HasValue && GetKeyDown (k.Value); }
		public static bool GetButtonUp (string buttonName) { KeyCode? k = ButtonKey (buttonName); return k.HasValue && GetKeyUp (k.Value); }

		internal static Touch[] s_touches = new Touch[0];
		public static Touch[] touches { get { return (Touch[])s_touches.Clone (); } }
		public static int touchCount { get { return s_touches.Length; } }
		public static Touch GetTouch (int index) { return s_touches[index]; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool simulateMouseWithTouches { get; set; }
		public static Vector3 acceleration { get { return new Vector3 (0, 0, -1); } }
		public static bool imeIsSelected { get { return false; } }
		public static void ResetInputAxes () { down.Clear (); current.Clear (); mouseX = mouseY = 0; }

		static readonly Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode> {
			{ "space", KeyCode.Space }, { "return", KeyCode.Return }, { "enter", KeyCode.KeypadEnter }, { "escape", KeyCode.Escape },
			{ "tab", KeyCode.Tab }, { "backspace", KeyCode.Backspace }, { "delete", KeyCode.Delete },
			{ "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow },
			{ "left shift", KeyCode.LeftShift }, { "right shift", KeyCode.RightShift }, { "left ctrl", KeyCode.LeftControl },
			{ "right ctrl", KeyCode.RightControl }, { "left alt", KeyCode.LeftAlt }, { "right alt", KeyCode.RightAlt },
			{ "mouse 0", KeyCode.Mouse0 }, { "mouse 1", KeyCode.Mouse1 }, { "mouse 2", KeyCode.Mouse2 },
			{ "[+]", KeyCode.KeypadPlus }, { "[-]", KeyCode.KeypadMinus }, { "[*]", KeyCode.KeypadMultiply }, { "[/]", KeyCode.KeypadDivide },
			{ "[.]", KeyCode.KeypadPeriod }, { "page up", KeyCode.PageUp }, { "page down", KeyCode.PageDown }, { "home", KeyCode.Home }, { "end", KeyCode.End },
		};
		static KeyCode KeyFromName (string name)
		{
			string n = name.ToLowerInvariant ();
			KeyCode k;
			if (names.TryGetValue (n, out k)) return k;
			if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z') return KeyCode.A + (n[0] - 'a');
			if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
			if (n.Length == 3 && n[0] == '[' && n[2] == ']' && n[1] >= '0' && n[1] <= '9') return KeyCode.Keypad0 + (n[1] - '0');
			if (n.Length >= 2 && n[0] == 'f' && int.TryParse (n.Substring (1), out int f) && f >= 1 && f <= 15) return KeyCode.F1 + (f - 1);
			throw new ArgumentException ("Input Key named: " + name + " is unknown");
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Delete = 127, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263,
		Keypad8 = 264, Keypad9 = 265, KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269,
		KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
		F13 = 294, F14 = 295, F15 = 296,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47, Colon = 58, Semicolon = 59, Less = 60,
		Equals = 61, Greater = 62, Question = 63, At = 64, LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94,
		Underscore = 95, BackQuote = 96,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
		RightAlt = 307, LeftAlt = 308, RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311,
		RightWindows = 312, AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
		JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333
	}
}
