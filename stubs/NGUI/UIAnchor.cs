// Stand-in for NGUI's UIAnchor: only the camera it anchors to (uiCamera), which ChatSender sets.
// No scene has one, so it keeps nothing in place.
using UnityEngine;

public class UIAnchor : MonoBehaviour {

	public Camera uiCamera;
}
