// Stand-in for NGUI's UICenterOnChild: springs the UIDraggablePanel above it so that one of its
// own children sits at the panel's centre: mCenteredObject when set, otherwise the child nearest
// the centre. With recenterOnUpdate set it does so at its next Update.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour {

	public GameObject mCenteredObject;
	public bool recenterOnUpdate = false;
	const float springStrength = 8f;

	void Update () {
		if (recenterOnUpdate) {
			recenterOnUpdate = false;
			Recenter();
		}
	}

	public void Recenter () {
		UIDraggablePanel drag = null;
		for (Transform t = transform; t != null; t = t.parent) {
			drag = t.GetComponent<UIDraggablePanel>();
			if (drag != null) break;
		}
		if (drag == null) return;
		Transform panel = drag.transform;

		// The panel's centre in its own space: the middle of its clipped area, or its origin.
		UIPanel uiPanel = panel.GetComponent<UIPanel>();
		Vector3 centre = (uiPanel != null) ? new Vector3(uiPanel.clipRange.x, uiPanel.clipRange.y, 0f) : Vector3.zero;

		Transform chosen = null;
		if (mCenteredObject != null && mCenteredObject.transform.parent == transform) {
			chosen = mCenteredObject.transform;
		} else {
			float best = float.MaxValue;
			foreach (Transform child in transform) {
				if (!child.gameObject.activeSelf) continue;
				Vector3 d = InPanel(child, panel) - centre;
				d.z = 0f;
				if (d.magnitude < best) { best = d.magnitude; chosen = child; }
			}
		}
		if (chosen == null) return;
		mCenteredObject = chosen.gameObject;

		// Moving the panel by its scale times (centre - offset) brings the child to the centre.
		Vector3 offset = InPanel(chosen, panel) - centre;
		Vector3 s = panel.localScale;
		Vector3 pos = panel.localPosition - new Vector3(offset.x * s.x, offset.y * s.y, 0f);
		SpringPanel.Begin(panel.gameObject, pos, springStrength);
	}

	/// <summary>t's position in the panel's local space (rotations are not used by these menus).</summary>
	static Vector3 InPanel (Transform t, Transform panel) {
		Vector3 p = Vector3.zero;
		for (; t != null && t != panel; t = t.parent) {
			Vector3 s = t.localScale;
			p = t.localPosition + new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
		}
		return p;
	}
}
