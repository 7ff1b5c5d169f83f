// Stand-in for NGUI's UIScrollBar: a scroll position from 0 to 1. A changed position sends
// OnScrollBarChange to its own object.
using UnityEngine;

public class UIScrollBar : MonoBehaviour {

	public float rawScrollValue = 0f;

	public float scrollValue {
		get { return rawScrollValue; }
		set {
			float v = (value < 0f) ? 0f : ((value > 1f) ? 1f : value);
			if (v == rawScrollValue) return;
			rawScrollValue = v;
			gameObject.SendMessage("OnScrollBarChange", SendMessageOptions.DontRequireReceiver);
		}
	}
}
