using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Base of the match scripts: the scene's Game and Hud (looked up once and cached until they are
/// destroyed), the local player, this frame's touches and small helpers shared by the tanks, the
/// shells and the HUD.
/// </summary>
public class Bs : Photon.MonoBehaviour {
	private static Game m_Game;
	private static Hud m_Hud;
	// This frame's touches. Hud fills them in Update2 and empties them after edit handling.
	public static Touch[] touches = new Touch[0];

	public static Game _Game {
		get {
			if (m_Game == null) {
				m_Game = (Game)FindObjectOfType(typeof(Game));
			}
			return m_Game;
		}
	}

	public static Hud _Hud {
		get {
			if (m_Hud == null) {
				m_Hud = (Hud)FindObjectOfType(typeof(Hud));
			}
			return m_Hud;
		}
	}

	public static Player _Player {
		get { return _Game == null ? null : _Game.player; }
	}

	public Vector3 position {
		get { return transform.position; }
		set { transform.position = value; }
	}

	public Quaternion rot {
		get { return transform.rotation; }
		set { transform.rotation = value; }
	}

	/// <summary>
	/// True only when running on Android or iPhone, where the touch controls are used.
	/// </summary>
	public bool Mobile {
		get {
			return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
		}
	}

	/// <summary>
	/// Coroutine for StartCoroutine: waits the given game time, then calls the action.
	/// </summary>
	public IEnumerator AddMethod(float seconds, Action action) {
		yield return new WaitForSeconds(seconds);
		action();
	}

	public static Vector3 ZeroY(Vector3 v) {
		return new Vector3(v.x, 0, v.z);
	}

	/// <summary>
	/// The angle in degrees from one direction to another around the axis, negative when the turn
	/// is counter-clockwise seen along the axis.
	/// </summary>
	public static float AngleSigned(Vector3 from, Vector3 to, Vector3 axis) {
		return Mathf.Atan2(Vector3.Dot(axis, Vector3.Cross(from, to)), Vector3.Dot(from, to)) * Mathf.Rad2Deg;
	}

	public static void Log(params object[] args) {
		Debug.Log(string.Join(" ", args));
	}

	/// <summary>
	/// Instantiates the original, or does nothing and returns null when there is none.
	/// </summary>
	public static UnityEngine.Object SafeInstantiate(UnityEngine.Object original, Vector3 position, Quaternion rotation) {
		if (original == null) {
			return null;
		}
		return Instantiate(original, position, rotation);
	}

	/// <summary>
	/// Level geometry only: every layer but the tanks' ("Player", "Tank").
	/// </summary>
	public static int LevelMask {
		get {
			int mask = 0;
			int player = LayerMask.NameToLayer("Player");
			int tank = LayerMask.NameToLayer("Tank");
			if (player >= 0) {
				mask |= 1 << player;
			}
			if (tank >= 0) {
				mask |= 1 << tank;
			}
			return ~mask;
		}
	}

	public static bool GetKeyDown(KeyCode key) {
		return Input.GetKeyDown(key);
	}
}
