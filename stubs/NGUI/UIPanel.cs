// Stand-in for NGUI's UIPanel: the root that collects and draws the widgets beneath it. Nothing is
// drawn; `enabled` (Behaviour's) says whether it would be, and clipRange is the clipped area
// (x, y centre, z, w size, in the panel's local space) when the panel clips.
using UnityEngine;

public class UIPanel : MonoBehaviour {

	public Vector4 clipRange = new Vector4(0f, 0f, 0f, 0f);
}
