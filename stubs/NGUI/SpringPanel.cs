// Stand-in for NGUI's SpringPanel: springs its object's local position towards target, a share
// of the remaining way each frame (the higher the strength, the quicker), and disables itself
// when it arrives.
using UnityEngine;

public class SpringPanel : MonoBehaviour {

	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update () {
		Vector3 pos = transform.localPosition;
		float share = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
		Vector3 next = pos + (target - pos) * share;
		if ((target - next).magnitude < 0.01f) {
			next = target;
			enabled = false;
		}
		transform.localPosition = next;
	}

	/// <summary>Springs go (its SpringPanel, added when it has none) towards pos with that strength.</summary>
	public static SpringPanel Begin (GameObject go, Vector3 pos, float strength) {
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}
