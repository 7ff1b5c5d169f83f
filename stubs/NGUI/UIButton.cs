// Stand-in for NGUI's UIButton: tints a button while the pointer hovers over it or presses it, and
// returns to defaultColor afterwards. No pointer hovers here, so the button rests at defaultColor.
using UnityEngine;

public class UIButton : MonoBehaviour {

	public Color defaultColor = Color.white;
}
